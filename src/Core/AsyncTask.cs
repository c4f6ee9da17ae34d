/*
 * Runs a work item on another thread and passes its result to a completion callback, on the owner
 * form's UI thread when one is given. Start begins the delegate asynchronously and returns at
 * once. WorkItemCompleted runs on the worker thread when the work item ends: it collects the
 * result and, if needed, marshals the callback through Form.Invoke. The non-generic class fits
 * void delegates onto the generic path, using an object result that is ignored.
 */
using System;
using System.Windows.Forms;
using WindowsInstaller.src.Core.Logging;

namespace WindowsInstaller.src.Core
{
    public class AsyncTask : AsyncTask<object>
    {
        public delegate void WorkItemCompletedDelegate();
        public delegate void WorkItemDelegate();
        /// <summary>
        /// The void work item is wrapped to return null and the completion wrapper discards its
        /// argument. The base's null checks therefore see these lambdas, not workItem and
        /// onCompleted themselves.
        /// </summary>
        public AsyncTask(Form owner, WorkItemDelegate workItem, WorkItemCompletedDelegate onCompleted) : base(owner, () => { workItem(); return null; }, _ => { onCompleted(); })
        {
        }
    }

    public class AsyncTask<T>
    {
        private readonly Form m_Owner;
        private readonly WorkItemDelegate m_WorkItem;
        private readonly WorkItemCompletedDelegate m_WorkItemCompleted;

        public IAsyncResult AsyncResult { get; private set; }

        public delegate T WorkItemDelegate();
        public delegate void WorkItemCompletedDelegate(T result);

        /// <summary>
        /// Only the work item is required; owner and onCompleted may be null.
        /// </summary>
        public AsyncTask(Form owner, WorkItemDelegate workItem, WorkItemCompletedDelegate onCompleted)
        {
            if (workItem == null)
            {
                throw new ArgumentNullException("workItem");
            }

            m_Owner = owner;
            m_WorkItem = workItem;
            m_WorkItemCompleted = onCompleted;
        }

        /// <summary>
        /// Each call begins the work item again. Returning this lets construction and start be
        /// chained.
        /// </summary>
        public AsyncTask<T> Start()
        {
            AsyncResult = m_WorkItem.BeginInvoke(WorkItemCompleted, null);
            return this;
        }

        private void WorkItemCompleted(IAsyncResult asyncResult)
        {
            // EndInvoke rethrows any exception from the work item; it is logged and the callback
            // gets the default result, so the exception does not escape the worker thread.
            T result = default(T);
            try
            {
                result = m_WorkItem.EndInvoke(asyncResult);
            }
            catch (Exception exception)
            {
                Log.Instance.Debug("Exception '{0}' in an async work item", exception.GetType());
            }

            // The result is still collected, and any exception logged, even when no callback was
            // given.
            if (m_WorkItemCompleted == null) return;

            // Invoke blocks the worker until the callback has run on the owner's thread. Without
            // an owner, or when no marshalling is needed, the callback runs on the current thread.
            if (m_Owner != null && m_Owner.InvokeRequired)
            {
                m_Owner.Invoke(m_WorkItemCompleted, result);
                return;
            }

            m_WorkItemCompleted(result);
        }
    }
}
