namespace Nokia.CareSuite.Connectivity
{
    using System;
    using System.ComponentModel.Composition;
    using FuseLib;

    /// <summary>
    /// Use this interface to control the Wezen Connection.
    /// </summary>
    [Export(typeof(IWezenConnection))]
    public sealed class WezenConnection : IWezenConnection, IDisposable, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Never null: the constructor throws on null, and Initialize and Dispose both rely on it.
        /// </summary>
        private readonly ISelectedConnection selectedConnection;
        private readonly FuseLoader fuseLoader;
        private readonly IMarshalHelper marshalHelper;
        private readonly DtlConnection dtlConnection;
        private readonly IConnectionServices connectionServices;
        private readonly object syncRoot = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="WezenConnection" /> class.
        /// Requires an ISelectedConnection to work.
        /// </summary>
        /// <param name="selectedConnection">The selected connection.</param>
        [ImportingConstructor]
        public WezenConnection(ISelectedConnection selectedConnection)
            : this(selectedConnection, new FuseLoaderClass(), new MarshalHelper())
        {
        }

        /// <summary>
        /// Creates the DtlConnection and connection services from the loader at construction time,
        /// so one pair of objects lives for the whole lifetime of this instance and is released
        /// only in Dispose.
        /// </summary>
        internal WezenConnection(ISelectedConnection selectedConnection, FuseLoader fuseLoader, IMarshalHelper marshalHelper)
        {
            if (selectedConnection == null)
            {
                throw new ArgumentNullException("selectedConnection");
            }

            this.selectedConnection = selectedConnection;
            this.fuseLoader = fuseLoader;
            this.marshalHelper = marshalHelper;
            this.dtlConnection = fuseLoader.CreateDtlConnection();
            this.connectionServices = fuseLoader.CreateConnectionServices();
        }

        /// <summary>
        /// Occurs when the connection state changes.
        /// </summary>
        public event EventHandler<WezenConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// The connection id the Connection Manager assigned to the connected phone. When properly connected, then
        /// Wezen can be used to commicate with the phone.
        /// </summary>
        public string ConnectionId { get; private set; }

        /// <summary>
        /// If <c>true</c> then the phone is connected to the Connectivity Manager, credentials and the phone's model has been read
        /// and the model is supported. If <c>false</c>, then the phone might be connected, but the credentials and/or the model
        /// has not yet been read or is not supported. 
        /// </summary>
        public bool ProductConnected { get; private set; }

        /// <summary>
        /// Gets the FuseLoader object, which can be used to interact with Wezen.
        /// </summary>
        /// <value>The FuseLoader object.</value>
        [CLSCompliant(false)]
        public FuseLoader FuseLoader
        {
            get
            {
                return this.fuseLoader;
            }
        }

        /// <summary>
        /// Initializes this object.
        /// </summary>
        public void Initialize()
        {
            // Both events share one handler, because an updated connection is handled the same way
            // as a newly selected one.
            this.selectedConnection.ConnectionChanged += this.HandleConnectionChanged;
            this.selectedConnection.ConnectionUpdated += this.HandleConnectionChanged;

            // Applies the connection that is already selected, since the events only report later
            // changes.
            this.RefreshConnectionData(this.selectedConnection.Connection);
        }

        /// <summary>
        /// Ignore the events from ConnectivitySelector until Resume is called. Use this when you have sent for example 
        /// the Custom Operation command to the phone and are waiting for it to reboot. This is necessary since otherwise 
        /// Wezen will get an invalid state of the connection in the middle of the operation.
        /// </summary>
        /// <param name="suppress">Always true.</param>
        [Obsolete("Use SuppressEvents() instead of SuppressEvents(true). Use ResumeEvents() and then Refresh() instead of SuppressEvents(false).")]
        public void SuppressEvents(bool suppress)
        {
            this.selectedConnection.SuppressEvents(suppress);
        }

        /// <summary>
        /// Ignore the events from ConnectivitySelector until Resume is called. Use this when you have sent for example 
        /// the Custom Operation command to the phone and are waiting for it to reboot. This is necessary since otherwise 
        /// Wezen will get an invalid state of the connection in the middle of the operation.
        /// </summary>
        public void SuppressEvents()
        {
            this.selectedConnection.SuppressEvents();
        }

        /// <summary>
        /// Stop ignoring the events from ConnectivitySelector as previously suppressed by #SuppressEvents.
        /// It is imperative you call #SuppressEvents before this method and then carry out whatever work
        /// is necessary, for example rebooting the phone, before calling this method and ResumeEvents.
        /// 
        /// After calling this method the events are enabled again, but we cannot assume it is ok to reconnect.
        /// In this case, call Refresh, to verify Wezen is connected to the appropriate phone.
        /// </summary>
        public void ResumeEvents()
        {
            this.selectedConnection.ResumeEvents();
        }

        /// <summary>
        /// Refresh the connection. The <see cref="ConnectionStateChanged"/> event is triggered if the state changes (for example, the ProductConnected property changes). 
        /// </summary>
        public void Refresh()
        {
            this.selectedConnection.Refresh();
        }

        /// <summary>
        /// Gets the DtlConnection object, which can be used to interact with Wezen.
        /// </summary>
        /// <returns>The DtlConnection object.</returns>
        [CLSCompliant(false)]
        public DtlConnection GetDtlConnection()
        {
            // Takes the same lock as RefreshConnectionData, so a caller never gets the object
            // while it is being detached and attached again.
            lock (this.syncRoot)
            {
                return this.dtlConnection;
            }
        }

        private void HandleConnectionChanged(object sender, SelectedConnectionEventArgs e)
        {
            this.RefreshConnectionData(e.Connection);
        }

        private void RefreshConnectionData(IConnection connection)
        {
            // Built inside the lock but raised outside it, so subscribers can call back into this
            // object without holding syncRoot.
            WezenConnectionStateChangedEventArgs args = null;
            lock (this.syncRoot)
            {
                // An event already under way when Dispose ran must not use the released objects.
                if (this.disposed)
                {
                    return;
                }

                // Keeps the previous id, because the decision to detach depends on the old state
                // after the properties have already been overwritten.
                var currentConnectionId = this.ConnectionId;

                // Only a Wp7ConnectionInternal connection is used; any other connection type is
                // treated as no connection.
                if (connection != null && connection is Wp7ConnectionInternal)
                {
                    this.ConnectionId = connection.ConnectionId;

                    // The product only counts as connected once it is both connected and
                    // identified.
                    this.ProductConnected = connection.ProductConnected && connection.ProductIdentified;
                }
                else
                {
                    this.ConnectionId = null;
                    this.ProductConnected = false;
                }

                // Detaches before any attach, so the DtlConnection is never bound to two
                // connections; nothing is detached when there was no earlier id.
                if (!String.IsNullOrEmpty(currentConnectionId))
                {
                    // If there is an existing connection, detach it.
                    this.dtlConnection.Detach();
                }

                // A null or empty id leaves the DtlConnection detached, as happens on disconnect
                // or with an unsupported connection.
                if (!String.IsNullOrEmpty(this.ConnectionId))
                {
                    // Get the dtl identifier, used by Wezen, from the connection manager's connection id.
                    var fuseLoaderConnectionId = this.connectionServices.GetConnectionIdentifier(this.ConnectionId);

                    // Attach the new connection. This will release any previously locked target.
                    this.dtlConnection.Attach(fuseLoaderConnectionId);
                }

                // The event is raised after every refresh, even when the id and state have not
                // changed.
                args = new WezenConnectionStateChangedEventArgs(this.ConnectionId, this.ProductConnected);
            }

            this.OnConnectionStateChanged(args);
        }
        
        /// <summary>
        /// Copies the delegate first, so a subscriber removed on another thread cannot cause a null
        /// call.
        /// </summary>
        private void OnConnectionStateChanged(WezenConnectionStateChangedEventArgs args)
        {
            var handler = this.ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Ignores null values and objects that are not COM objects, so Dispose works with
        /// substitute objects too.
        /// </summary>
        private void ReleaseComObject(object o)
        {
            if (o != null)
            {
                if (this.marshalHelper.IsComObject(o))
                {
                    this.marshalHelper.ReleaseComObject(o);
                }
            }
        }

        /// <summary>
        /// Keeps Dispose from running twice, which would detach and release the COM objects again.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Releases all resources used by the <see cref="WezenConnection" /> class.
        /// </summary>
        /// <remarks>
        /// Using the finalizer doesn't seem necessary, although MEF could try and make a change...
        /// <see cref="http://msdn.microsoft.com/en-us/library/ms229047.aspx#Guidelines_for_Implementing_Finalize_and_Dispose"/>
        /// </remarks>
        public void Dispose()
        {
            // Takes the same lock as RefreshConnectionData, so an event being handled on another
            // thread finishes before the objects are detached and released.
            lock (this.syncRoot)
            {
                if (this.disposed)
                {
                    return;
                }

                // Unsubscribes first, so later connection events no longer reach this object.
                this.selectedConnection.ConnectionChanged -= this.HandleConnectionChanged;
                this.selectedConnection.ConnectionUpdated -= this.HandleConnectionChanged;
                this.dtlConnection.Detach();

                // Releases the objects created by the loader before the loader itself, the reverse of
                // their creation order.
                this.ReleaseComObject(this.dtlConnection);
                this.ReleaseComObject(this.connectionServices);
                this.ReleaseComObject(this.fuseLoader);
                this.disposed = true;
            }
        }

        /// <summary>
        /// MEF calls this once the imports are in place, so a part created by MEF must not call
        /// Initialize again, because that would subscribe the handler twice.
        /// </summary>
        void IPartImportsSatisfiedNotification.OnImportsSatisfied()
        {
            // this is called once everything that needs to be imported has been done
            // any finalization you need to do with imports can go here  
            this.Initialize();
        }
    }
}
