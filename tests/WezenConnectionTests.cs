namespace Nokia.CareSuite.Connectivity.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using FuseLib;
    using Xunit;

    /// <summary>
    /// One test a job, through a container joined as the example joins it, then the rules the jobs rest on.
    /// </summary>
    public sealed class WezenConnectionTests : IDisposable
    {
        private readonly CompositionContainer container = new CompositionContainer(new AggregateCatalog(
            new AssemblyCatalog(typeof(WezenConnection).Assembly),
            new AssemblyCatalog(typeof(ConnectivitySelector).Assembly)));

        /// <summary>
        /// Filled by the handler that Compose adds, one entry per ConnectionStateChanged in raising
        /// order.
        /// </summary>
        private readonly List<WezenConnectionStateChangedEventArgs> states = new List<WezenConnectionStateChangedEventArgs>();

        private readonly ConnectivitySelector selector;

        public WezenConnectionTests()
        {
            // Cast to the class so the tests can call Select and Refresh, which the interface
            // lacks.
            this.selector = (ConnectivitySelector)this.container.GetExportedValue<ISelectedConnection>();
        }

        public void Dispose()
        {
            this.container.Dispose();
        }

        [Fact]
        public void CompositionAppliesTheSelectedConnectionAndFollowsTheSelector()
        {
            // Selecting before composing checks that the connection takes over a phone that was
            // already selected, not only phones selected by later events.
            this.selector.Select(Phone("A", true, true));
            var wezen = this.Compose();

            Assert.IsType<WezenConnection>(wezen);
            Assert.Equal("A", wezen.ConnectionId);
            Assert.True(wezen.ProductConnected);
            this.selector.Select(null);
            Assert.Null(wezen.ConnectionId);
        }

        [Fact]
        public void EachSelectionAndUpdateSetsTheStateAndRaisesConnectionStateChanged()
        {
            var wezen = this.Compose();
            var phone = Phone("A", true, false);
            this.selector.Select(phone);
            phone.ProductIdentified = true;
            this.selector.Refresh();
            this.selector.Select(Phone("B", true, false));

            // Phone("A", true, false) is connected but not identified, so the first event reports
            // "A False". After identification and Refresh it reports "A True". Selecting B gives
            // "B False". ProductConnected is therefore expected to need both flags.
            Assert.Equal(new[] { "A False", "A True", "B False" }, this.states.ConvertAll(e => e.ConnectionId + " " + e.ProductConnected));
            Assert.Equal(Identifier("B"), wezen.GetDtlConnection().AttachedIdentifier);
        }

        [Fact]
        public void SuppressedEventsReachTheConnectionOnlyAfterRefresh()
        {
            var wezen = this.Compose();
            wezen.SuppressEvents();
            this.selector.Select(Phone("A", true, true));
            wezen.ResumeEvents();
            // Resuming alone must raise nothing; the selection made while suppressed is only
            // applied by the Refresh below.
            Assert.Empty(this.states);
            wezen.Refresh();
            Assert.Equal("A", wezen.ConnectionId);

#pragma warning disable 618
            wezen.SuppressEvents(true);
            this.selector.Select(null);
            Assert.Equal("A", wezen.ConnectionId);
            wezen.SuppressEvents(false);
#pragma warning restore 618
            Assert.Null(wezen.ConnectionId);
        }

        [Fact]
        public void TheLoaderAndOneDtlConnectionAreHandedOut()
        {
            var wezen = this.Compose();
            var dtlConnection = wezen.GetDtlConnection();
            this.selector.Select(Phone("A", true, true));

            Assert.IsType<FuseLoaderClass>(wezen.FuseLoader);
            Assert.Same(dtlConnection, wezen.GetDtlConnection());
            Assert.Equal(wezen.FuseLoader.CreateConnectionServices().GetConnectionIdentifier("A"), dtlConnection.AttachedIdentifier);
        }

        [Fact]
        public void DisposingTheContainerDetachesAndStopsFollowingTheSelector()
        {
            var wezen = this.Compose();
            this.selector.Select(Phone("A", true, true));
            this.container.Dispose();

            Assert.Null(wezen.GetDtlConnection().AttachedIdentifier);
            this.selector.Select(Phone("B", true, true));
            // Only A's event is recorded: after the container is disposed, selecting B must no
            // longer reach the connection.
            Assert.Single(this.states);
        }

        [Fact]
        public void AnIdentifiedPhoneThatIsNotConnectedIsNoConnectedProduct()
        {
            var wezen = this.Compose();
            this.selector.Select(Phone("A", false, true));

            Assert.False(wezen.ProductConnected);
        }

        [Fact]
        public void TheOldPhoneIsDetachedBeforeTheNewOneIsAttachedAndNothingIsAttachedWithoutAnId()
        {
            // Recorder serves as the loader here, so the DTL connection it hands out records every
            // Attach and Detach.
            var recorder = new Recorder();
            var wezen = new WezenConnection(this.selector, recorder, new MarshalHelper());
            wezen.Initialize();
            this.selector.Select(Phone("A", true, true));
            this.selector.Select(Phone("B", true, true));
            // Trace: A attaches. B detaches A and attaches B. The empty id only detaches. C
            // attaches with no Detach first, because nothing is attached. OtherConnection is not a
            // Wp7ConnectionInternal, so it only detaches, and the connection then reports no id.
            this.selector.Select(Phone(string.Empty, true, true));
            this.selector.Select(Phone("C", true, true));
            this.selector.Select(new OtherConnection());

            Assert.Equal(
                new object[] { "Attach " + Identifier("A"), "Detach", "Attach " + Identifier("B"), "Detach", "Attach " + Identifier("C"), "Detach" },
                recorder.Calls);
            Assert.Null(wezen.ConnectionId);
            Assert.False(wezen.ProductConnected);
        }

        [Fact]
        public void DisposeReleasesTheObjectsInReverseCreationOrderOnlyOnce()
        {
            var recorder = new Recorder();
            // Recorder serves as the marshal helper here, so each released COM object is appended
            // to Calls.
            var wezen = new WezenConnection(this.selector, new FuseLoaderClass(), recorder);

            // The first handler disposes, so the connection's own handler runs as an event already under way.
            this.selector.ConnectionChanged += (sender, e) => wezen.Dispose();
            // Subscribed before Initialize, so this handler runs first and disposes while the
            // connection's own handler for the same event is still to run.
            wezen.Initialize();
            this.selector.Select(Phone("A", true, true));
            // A second Dispose; Calls must still hold each object only once.
            wezen.Dispose();

            Assert.Null(wezen.GetDtlConnection().AttachedIdentifier);

            // Expected release order is the reverse of creation: the DTL connection, then the
            // connection services, then the loader.
            Assert.Collection(
                recorder.Calls,
                o => Assert.Same(wezen.GetDtlConnection(), o),
                o => Assert.IsAssignableFrom<IConnectionServices>(o),
                o => Assert.Same(wezen.FuseLoader, o));
        }

        private static Wp7ConnectionInternal Phone(string connectionId, bool connected, bool identified)
        {
            return new Wp7ConnectionInternal { ConnectionId = connectionId, ProductConnected = connected, ProductIdentified = identified };
        }

        private static string Identifier(string connectionId)
        {
            return new FuseLoaderClass().CreateConnectionServices().GetConnectionIdentifier(connectionId);
        }

        private IWezenConnection Compose()
        {
            var wezen = this.container.GetExportedValue<IWezenConnection>();
            wezen.ConnectionStateChanged += (sender, e) => this.states.Add(e);
            return wezen;
        }

        /// <summary>
        /// A connection that is not a Wp7ConnectionInternal.
        /// </summary>
        private sealed class OtherConnection : IConnection
        {
            public string ConnectionId
            {
                get { return "OTHER"; }
            }

            public bool ProductConnected
            {
                get { return true; }
            }

            public bool ProductIdentified
            {
                get { return true; }
            }
        }

        /// <summary>
        /// Records the calls on a DTL connection and the COM objects released, in order.
        /// </summary>
        private sealed class Recorder : FuseLoader, DtlConnection, IMarshalHelper
        {
            /// <summary>
            /// Holds "Attach …" and "Detach" strings and released objects in a single list, so
            /// their relative order can be checked.
            /// </summary>
            public List<object> Calls { get; } = new List<object>();

            public string AttachedIdentifier
            {
                get { return null; }
            }

            public DtlConnection CreateDtlConnection()
            {
                return this;
            }

            public IConnectionServices CreateConnectionServices()
            {
                return new FuseLoaderClass().CreateConnectionServices();
            }

            public void Attach(string identifier)
            {
                this.Calls.Add("Attach " + identifier);
            }

            public void Detach()
            {
                this.Calls.Add("Detach");
            }

            bool IMarshalHelper.IsComObject(object o)
            {
                // Every object counts as a COM object, so each release goes through
                // ReleaseComObject and gets recorded.
                return true;
            }

            int IMarshalHelper.ReleaseComObject(object o)
            {
                this.Calls.Add(o);
                return 0;
            }
        }
    }
}
