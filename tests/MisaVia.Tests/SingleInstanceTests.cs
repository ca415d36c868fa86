/*
 * Checks that a second InitializeAsFirstInstance call with the same name returns false and passes
 * this process's command line to the first instance through the static SingleInstanceActivated
 * event. The event may arrive on another thread, so the test waits on a reset event.
 */
using System;
using System.Threading;
using MisaVia.Core;
using Xunit;

namespace MisaVia.Tests
{
    public class SingleInstanceTests
    {
        [Fact]
        public void ASecondCopyHandsItsCommandLineToTheFirst()
        {
            // A GUID in the name keeps test runs from finding an instance left by another run.
            string name = "MisaViaTest" + Guid.NewGuid().ToString("N");
            SingleInstanceEventArgs received = null;
            var arrived = new ManualResetEventSlim();
            EventHandler<SingleInstanceEventArgs> handler = (s, e) => { received = e; arrived.Set(); };
            SingleInstance.SingleInstanceActivated += handler;
            try
            {
                Assert.True(SingleInstance.InitializeAsFirstInstance(name));
                Assert.False(SingleInstance.InitializeAsFirstInstance(name));

                Assert.True(arrived.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(Environment.GetCommandLineArgs(), received.Args);
            }
            finally
            {
                SingleInstance.SingleInstanceActivated -= handler;
                SingleInstance.Cleanup();
            }
        }
    }
}
