using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using PELRIMEX.Hash;
using PELRIMEX.Threads;
using Xunit;

namespace Tests
{
    [Collection("Library")]
    public class LibraryThreadsTests : LibraryTest
    {
        [Fact]
        public void AppLockIsClosedWhileAnotherHoldsIt()
        {
            // Mono keeps a mutex its thread owns until that thread ends, so the first lock is held
            // by a thread of its own, as a first instance would be.
            string id = Guid.NewGuid().ToString("N");
            bool firstOpen = false;
            using (ManualResetEventSlim held = new ManualResetEventSlim(), quit = new ManualResetEventSlim())
            {
                Thread first = new Thread(() =>
                {
                    using (AppLock appLock = new AppLock(id, true))
                    {
                        firstOpen = appLock.Open;
                        held.Set();
                        quit.Wait(10000);
                    }
                });
                first.Start();
                Assert.True(held.Wait(10000));
                Assert.True(firstOpen);
                using (AppLock second = new AppLock(id, true))
                    Assert.True(second.Closed);
                Assert.True(AppLock.IsClosed(id, true));
                Assert.False(AppLock.Close(id, 0));

                quit.Set();
                first.Join();
                Assert.True(AppLock.Close(id, 0));
            }
        }

        [Fact]
        public void SingleThreadWorksOffTheUiThreadAndEndsOnIt()
        {
            int ui = Thread.CurrentThread.ManagedThreadId, work = 0, done = 0, ticks = 0;
            // The timer that ends a run ticks on this thread, so its messages are pumped.
            void PumpUntilDone()
            {
                for (Stopwatch sw = Stopwatch.StartNew(); done == 0 && sw.ElapsedMilliseconds < 10000; Thread.Sleep(10))
                    Application.DoEvents();
            }
            using (Form form = new Form())
            using (ManualResetEventSlim ticked = new ManualResetEventSlim())
            {
                // The work waits for a timer tick, so ticks are seen while it runs.
                SingleThread st = null;
                st = ThreadHelper.StartNew(form, () =>
                {
                    work = Thread.CurrentThread.ManagedThreadId;
                    ticked.Wait(10000);
                }, () =>
                {
                    ticks++;
                    st.Cancel();
                    ticked.Set();
                }, () => done = Thread.CurrentThread.ManagedThreadId, 0.05);
                Assert.True(st.Working);
                Assert.False(st.Start(form, () => { }, null, null));

                PumpUntilDone();
                Assert.NotEqual(0, work);
                Assert.NotEqual(ui, work);
                Assert.Equal(ui, done);
                Assert.True(ticks > 0);
                Assert.False(st.Working);

                // A run cancelled once does not leave the next run cancelled.
                bool cancelled = true;
                done = 0;
                Assert.True(st.Start(form, () => cancelled = st.Cancelled, null, () => done = 1, 0.05));
                PumpUntilDone();
                Assert.False(cancelled);
            }
        }

        [Fact]
        public void PassHasherKnowsTheRightPassword()
        {
            byte[] hash = PassHasher.GetHash("secret");
            Assert.True(PassHasher.IsPass("secret", hash));
            Assert.False(PassHasher.IsPass("Secret", hash));

            // Spins follow the multiplier, so it must match the one the hash was made with.
            byte[] quick = PassHasher.GetHash("secret", 1000);
            Assert.True(PassHasher.IsPass("secret", quick, 1000));
            Assert.False(PassHasher.IsPass("secret", quick));
            // An empty password has no length to multiply, so it takes the default spins.
            Assert.True(PassHasher.IsPass("", PassHasher.GetHash("", 1000), 1000));
        }
    }
}
