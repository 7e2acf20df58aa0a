namespace LANNOTRA
{
    using System;

    /// <summary>
    /// The events that the module windows, their controls and CIO raise, and the host follows.
    /// </summary>
    public static class EventCenter
    {
        public delegate void ConfigEventHandler(int grade, string title, string message);
        public delegate void ExceptionHandler(string exceptionSource, string msg);
        public delegate void ProtocolChangedHandler(int protocol);
        public delegate void ActivatedHandler(string id, IntPtr handle);

        /// <summary>
        /// The grade of a config event, as the windows sort them.
        /// </summary>
        public enum EventLevel
        {
            ErrorNormal,
            ErrorToConfig,
            Alert,
            ErrorInvalidConfig,
            ErrorNameIsConfiged,
            ErrorToNameConfig,
            ErrorToZTConfig,
        }

        public static event ConfigEventHandler doConfigEvent;
        public static event ExceptionHandler ExceptionEvent;
        public static event ProtocolChangedHandler ProtocolChangedEvent;
        public static event ActivatedHandler WindowActivatedEvent;

        #region public static void Raise(string msg, string title)
        /// <summary>
        /// Reports an exception: msg is the text, title where it happened.
        /// </summary>
        public static void Raise(string msg, string title)
        {
            ExceptionEvent?.Invoke(msg, title);
        }
        #endregion public static void Raise(string msg, string title)

        #region public static void ConfigEvent(EventLevel grade, string title, string message)
        public static void ConfigEvent(EventLevel grade, string title, string message)
        {
            doConfigEvent?.Invoke((int)grade, title, message);
        }
        #endregion public static void ConfigEvent(EventLevel grade, string title, string message)

        #region public static void ProtocolChanged(int protocol)
        public static void ProtocolChanged(int protocol)
        {
            ProtocolChangedEvent?.Invoke(protocol);
        }
        #endregion public static void ProtocolChanged(int protocol)

        #region public static void ActivatedEvent(string id, IntPtr handle)
        /// <summary>
        /// Tells the host that the window of module id is loaded.
        /// </summary>
        public static void ActivatedEvent(string id, IntPtr handle)
        {
            WindowActivatedEvent?.Invoke(id, handle);
        }
        #endregion public static void ActivatedEvent(string id, IntPtr handle)
    }
}
