/*
 * Holds a process-wide container that exposes a native PDM API pointer, and a disposable watcher
 * that subscribes through reflection to a named static event of the login gateway and records
 * whether it has fired. The watcher attaches in its constructor and detaches on Detach or Dispose.
 * If the event is not found or subscribing throws, the watcher stays unattached and Triggered
 * stays false.
 */
namespace PdmConnection
{
    internal sealed class TFPDMAPIContainer : System.MarshalByRefObject
    {
        private unsafe TFPdmApi* repAPI;

        /// <summary>
        /// Created once by the static initializer, so every caller of Instance gets the same
        /// container.
        /// </summary>
        private static TFPDMAPIContainer repInstance = new TFPDMAPIContainer();

        public unsafe TFPdmApi* API
        {
            get
            {
                return repAPI;
            }
        }

        public static TFPDMAPIContainer Instance
        {
            get
            {
                return repInstance;
            }
        }
    }

    internal sealed class LoginGatewayEventHandler : System.IDisposable
    {
        private bool m_triggered;

        private System.Reflection.EventInfo m_eventInfo;

        private System.Delegate m_eventDelegate;

        public LoginGatewayEventHandler(string eventName)
        {
            m_triggered = false;
            m_eventInfo = null;
            m_eventDelegate = null;
            try
            {
                m_eventInfo = typeof(TFlex.PdmFramework.Login.LoginGateway).GetEvent(eventName);
                if (m_eventInfo != null)
                {
                    // Binds the private Handler method by name to the event's own delegate type,
                    // which throws if the event's signature does not fit Handler's (object,
                    // EventArgs) shape.
                    m_eventDelegate = System.Delegate.CreateDelegate(m_eventInfo.EventHandlerType, this, "Handler");
                    // The target is null because the event is static on LoginGateway.
                    m_eventInfo.AddEventHandler(null, m_eventDelegate);
                }
            }
            catch (System.Exception ex)
            {
                // Clearing both fields on any failure makes a later Detach do nothing.
                m_eventInfo = null;
                m_eventDelegate = null;
            }
        }

        public void Detach()
        {
            if (m_eventDelegate != null)
            {
                try
                {
                    m_eventInfo.RemoveEventHandler(null, m_eventDelegate);
                }
                catch (System.Exception ex)
                {
                }
                // The fields are cleared even if removal threw, so calling Detach again is a
                // no-op.
                m_eventInfo = null;
                m_eventDelegate = null;
            }
        }

        public bool Triggered
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return m_triggered;
            }
        }

        private void Handler(object sender, System.EventArgs args)
        {
            m_triggered = true;
        }

        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                Detach();
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
