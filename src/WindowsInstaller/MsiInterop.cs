using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace WindowsInstaller
{
    /// <summary>
    /// These values cross P/Invoke as plain integers and must equal the native Windows Installer
    /// constants. Do not renumber any enum in this file.
    /// </summary>
    enum MsiInstallState
    {
        NotUsed = -7,  // component disabled
        BadConfig = -6,  // configuration data corrupt
        Incomplete = -5,  // installation suspended or in progress
        SourceAbsent = -4,  // run from source, source is unavailable
        MoreData = -3,  // return buffer overflow
        InvalidArg = -2,  // invalid function argument
        Unknown = -1,  // unrecognized product or feature
        Broken = 0,  // broken
        Advertised = 1,  // advertised feature
        /// <summary>
        /// Removed shares 1 with Advertised, so ToString and switch cannot tell them apart.
        /// </summary>
        Removed = 1,  // component being removed (action state, not settable)
        Absent = 2,  // uninstalled (or action state absent but clients remain)
        Local = 3,  // installed on local drive
        Source = 4,  // run from source, CD or net
        Default = 5,  // use default, local or source
    }

    enum MsiInstallType
    {
        Default = 0,
        NetworkImage = 1,
        SingleInstance = 2,
    }

    enum MsiAssemblyInfo : uint
    {
        NetAssembly = 0,
        Win32Assembly = 1,
    }

    enum MsiInstallMode
    {
        NoSourceResolution = -3,
        NoDetection = -2,
        Existing = -1,
        Default = 0,
    }

    enum MsiInstallLevel
    {
        Default = 0,
        Minimum = 1,
        /// <summary>
        /// 0xFFFF is 65535.
        /// </summary>
        Maximum = 0xFFFF,
    }

    enum MsiOpenPackageFlags : uint
    {
        None = 0,
        IgnoreMachineState = 1
    }

    /// <summary>
    /// Each kind is its number shifted left 24 bits, e.g. Progress = 10 &lt;&lt; 24 = 0x0A000000.
    /// Only the top byte of a 32-bit message type is meaningful.
    /// </summary>
    enum MsiInstallMessage : long
    {
        FatalExit = 0x00000000,
        Error = 0x01000000,
        Warning = 0x02000000,
        User = 0x03000000,
        Info = 0x04000000,
        FilesInUse = 0x05000000,
        ResolveSource = 0x06000000,
        OutOfDiskSpace = 0x07000000,
        ActionStart = 0x08000000,
        ActionData = 0x09000000,
        Progress = 0x0A000000,
        CommonData = 0x0B000000,
        Initialize = 0x0C000000,
        Terminate = 0x0D000000,
        ShowDialog = 0x0E000000,
    }

    /// <summary>
    /// Each bit is 1 &lt;&lt; kind number, e.g. Progress kind 10 gives 0x400. PropertyDump, Verbose
    /// and ExtraDebug share bits with Progress, Initialize and Terminate.
    /// </summary>
    [FlagsAttribute]
    enum MsiInstallLogMode : uint
    {
        None = 0,
        FatalExit = 0x00000001,
        Error = 0x00000002,
        Warning = 0x00000004,
        User = 0x00000008,
        Info = 0x00000010,
        ResolveSource = 0x00000040,
        OutOfDiskSpace = 0x00000080,
        ActionStart = 0x00000100,
        ActionData = 0x00000200,
        CommonData = 0x00000800,
        PropertyDump = 0x00000400,
        Verbose = 0x00001000,
        ExtraDebug = 0x00002000,
        Progress = 0x00000400,
        Initialize = 0x00001000,
        Terminate = 0x00002000,
        ShowDialog = 0x00004000,
        /// <summary>
        /// This mask excludes Info, ResolveSource, OutOfDiskSpace, Initialize and Terminate. RunMsi
        /// registers its handler with this value.
        /// </summary>
        ExternalUI = FatalExit | Error | Warning | User | ActionStart | ActionData | CommonData | Progress | ShowDialog,
    }

    enum MsiLogAttribute
    {
        Append = 1,
        FlushEachLine = 2,
    }

    /// <summary>
    /// Values 0 to 5 are exclusive levels; 0x20, 0x40, 0x80 and 0x100 are modifiers OR-ed onto a
    /// level. Example: SourceResOnly | None = 0x102. Without [Flags], ToString prints such
    /// combinations as a number.
    /// </summary>
    enum MsiInstallUILevel : uint
    {
        NoChange = 0,
        Default = 1,
        None = 2,
        Basic = 3,
        Reduced = 4,
        Full = 5,
        EndDialog = 0x80,
        ProgressOnly = 0x40,
        HideCancel = 0x20,
        SourceResOnly = 0x100,
    }

    enum MsiColInfoType
    {
        Names = 0,
        Types = 1,
    }

    enum MsiModify
    {
        Seek = -1,   // fetch the next matching record. works only for query views
        Refresh = 0,   // fetch the current values in the record
        Insert = 1,   // insert new record, error if record already exists
        Update = 2,   // update non-primary keys. error if record does not exist
        Assign = 3,   // update record, inserting if necessary
        Replace = 4,   // update record, deleting and inserting if necessary
        Merge = 5,   // merge record, error if conflicting non-key data
        Delete = 6,   // delete the record
        InsertTemporary = 7,   // insert a temporary row. nonpersistent, replaces others when keys conflict
        Validate = 8,   // validate record, set field state
        ValidateNew = 9,   // validate record as new, defaults supplied for unassigned fields
        ValidateField = 10,  // validate field, use record only to specify primary keys
        ValidateDelete = 11,  // validate record prior to deleting
    }

    enum MsiDbState
    {
        Error = -1,
        Read = 0,
        Write = 1,
    }

    enum MsiDbPersistMode
    {
        ReadOnly = 0,
        Transact = 1,
        Direct = 2,
        Create = 3,
        CreateDirect = 4,
        PatchFile = 16,  // the Unicode value (CharSet.Auto); the ANSI API takes 32
    }

    enum MsiCostTree
    {
        SelfOnly = 0,
        Children = 1,
        Parents = 2,
        Reserved = 3,
    }

    enum MsiRunMode
    {
        Admin = 0,
        Advertise = 1,
        Maintenance = 2,
        RollbackEnabled = 3,
        LogEnabled = 4,
        Operations = 5,
        RebootAtEnd = 6,
        RebootNow = 7,
        Cabinet = 8,
        SourceShortNames = 9,
        TargetShortNames = 10,
        Reserved11 = 11,   // reserved for future use
        Windows9x = 12,
        ZawEnabled = 13,   // no UI sequence
        Reserved14 = 14,   // before UI
        Reserved15 = 15,   // after UI
        Scheduled = 16,   // custom actions assigned to a script execute context
        Rollback = 17,   // custom actions assigned to a script rollback context
        Commit = 18,   // custom actions assigned to a script commit context
    }

    [FlagsAttribute]
    enum MsiDialogStyle
    {
        Visible = 0x00000001,
        Modal = 0x00000002,
        Minimize = 0x00000004,
        SysModal = 0x00000008,
        KeepModeless = 0x00000010,
        TrackDiskSpace = 0x00000020,
        UseCustomPalette = 0x00000040,
        RTLRO = 0x00000080,
        RightAligned = 0x00000100,
        LeftScroll = 0x00000200,
        BiDi = RTLRO | RightAligned | LeftScroll,
        Error = 0x00010000,
    }

    [FlagsAttribute]
    enum MsiControlAttribute
    {
        Visible = 0x00000001,
        Enabled = 0x00000002,
        Sunken = 0x00000004,
        Indirect = 0x00000008,
        Integer = 0x00000010,
        RTLRO = 0x00000020,
        RightAligned = 0x00000040,
        LeftScroll = 0x00000080,
        BiDi = (RTLRO | RightAligned | LeftScroll),
        Transparent = 0x00010000,
        NoPrefix = 0x00020000,
        NoWrap = 0x00040000,
        FormatSize = 0x00080000,
        UsersLanguage = 0x00100000,
        // common control types
        ////////////////////////////////
        MultiLine = 0x00010000,
        /// <summary>
        /// Bits are reused across control types, so a value's meaning depends on the control.
        /// Sorted, RemovableVolume, ImageHandle, Transparent, MultiLine and Progress95 are all
        /// 0x00010000.
        /// </summary>
        PasswordInput = 0x00200000,
        //--------------------------------------
        //ProgressBar/Line         0x000NNNNN: NNNNN = 0x00000 to 0x00064 (percent)
        Progress95 = 0x00010000,
        //--------------------------------------
        //volume selection
        RemovableVolume = 0x00010000,
        FixedVolume = 0x00020000,
        RemoteVolume = 0x00040000,
        CDRomVolume = 0x00080000,
        RAMDiskVolume = 0x00100000,
        FloppyVolume = 0x00200000,
        ShowRollbackCost = 0x00400000,
        //--------------------------------------
        Sorted = 0x00010000,
        ComboList = 0x00020000,
        //--------------------------------------
        ImageHandle = 0x00010000,
        PushLike = 0x00020000,
        Bitmap = 0x00040000,
        Icon = 0x00080000,
        FixedSize = 0x00100000,
        IconSize16 = 0x00200000,
        IconSize32 = 0x00400000,
        IconSize48 = 0x00600000,
        //--------------------------------------
        HasBorder = 0x01000000,
    }

    [FlagsAttribute]
    enum MsiInstallFeatureAttribute
    {
        FavorLocal = 0x00000001,
        FavorSource = 0x00000002,
        FollowParent = 0x00000004,
        FavorAdvertise = 0x00000008,
        DisallowAdvertise = 0x00000010,
        NoUnsupportedAdvertise = 0x00000020,
        /// <summary>
        /// All leaves out NoUnsupportedAdvertise: 1|2|4|8|0x10 = 0x1F.
        /// </summary>
        All = FavorLocal | FavorSource | FollowParent | FavorAdvertise | DisallowAdvertise,
    }

    [FlagsAttribute]
    enum MsiReinstallMode : uint
    {
        Repair = 0x00000001,
        FileMissing = 0x00000002,
        FileOlderVersion = 0x00000004,
        FileEqualVersion = 0x00000008,
        FileExact = 0x00000010,
        FileVerify = 0x00000020,
        FileReplace = 0x00000040,
        MachineData = 0x00000080,
        UserData = 0x00000100,
        Shortcut = 0x00000200,
        Package = 0x00000400,
    }

    [FlagsAttribute]
    enum MsiFeatureInstallState
    {
        Advertised = 2,
        Absent = 4,
        Local = 8,
        Source = 16,
        Default = 32,
    }

    [FlagsAttribute]
    enum MsiAdvertismentOptions : uint
    {
        None = 0,
        Instance = 0x1,
    }

    /// <summary>
    /// The low bits pick the action source and type; higher bits are options. Rollback and
    /// FirstSequence share 0x100, and Commit and OncePerProcess share 0x200; the InScript bit
    /// (0x400) decides which meaning applies. ClientRepeat is both bits, 0x300.
    /// </summary>
    enum MsiCustomActionType
    {
        Dll = 0x00000001,
        Exe = 0x00000002,
        TextData = 0x00000003,
        JScript = 0x00000005,
        VBScript = 0x00000006,
        Install = 0x00000007,
        BinaryData = 0x00000000,
        SourceFile = 0x00000010,
        Directory = 0x00000020,
        Property = 0x00000030,
        Continue = 0x00000040,
        Async = 0x00000080,
        FirstSequence = 0x00000100,
        OncePerProcess = 0x00000200,
        ClientRepeat = 0x00000300,
        InScript = 0x00000400,
        Rollback = 0x00000100,
        Commit = 0x00000200,
        NoImpersonate = 0x00000800,
        TSAware = 0x00004000,
        Type64BitScript = 0x00001000,
        HideTarget = 0x00002000,
    }

    enum MsiCondition
    {
        False = 0,
        True = 1,
        None = 2,
        Error = 3,
    }

    /// <summary>
    /// Sequential layout of two 32-bit halves, matching native FILETIME; the full value is High
    /// &lt;&lt; 32 | Low.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct FILETIME
    {
        public uint LowDateTime;
        public uint HighDateTime;
    }

    /// <summary>
    /// Must match the native callback signature. An instance must stay referenced for as long as it
    /// is registered with MsiSetExternalUI.
    /// </summary>
    delegate int MsiInstallUIHandler(int context, uint messageType, [MarshalAs(UnmanagedType.LPTStr)] string message);

    /// <summary>
    /// Win32 error codes that MsiInstallProduct returns.
    /// </summary>
    enum MsiError : uint
    {
        NoError = 0,
        DiskFull = 112,
    }

    static class MsiInterop
    {
        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern MsiInstallUILevel MsiSetInternalUI(MsiInstallUILevel dwUILevel, ref IntPtr phWnd);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern MsiInstallUIHandler MsiSetExternalUI(MsiInstallUIHandler puiHandler, MsiInstallLogMode dwMessageFilter, IntPtr pvContext);

        [DllImport("msi.dll", CharSet = CharSet.Auto)]
        public static extern MsiError MsiInstallProduct(string packagePath, string commandLine);
    }
}
