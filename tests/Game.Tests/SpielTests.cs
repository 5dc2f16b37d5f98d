using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Xunit;

namespace Archer_Defense.Tests
{
    /// <summary>
    /// The one game that all tests share, joined as src/Program.cs joins it, on a thread of its
    /// own: MonoGame does all graphics work on the thread that first used it.
    /// </summary>
    public class Spiel : IDisposable
    {
        readonly BlockingCollection<Action> aufträge = new BlockingCollection<Action>();
        public Game1 game;
        public PhoneInput eingabe;
        public bool gestartet = false;
        public int beendet = 0;

        public Spiel()
        {
            new Thread(() => { foreach (Action a in aufträge.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            run(() =>
            {
                game = new Game1();
                eingabe = new PhoneInput(game);
                game.Components.Add(eingabe);
                game.Exiting += (sender, e) => { beendet++; e.Cancel = true; };
            });
        }

        public void run(Action a)
        {
            ExceptionDispatchInfo fehler = null;
            ManualResetEventSlim fertig = new ManualResetEventSlim();
            aufträge.Add(() =>
            {
                try { a(); }
                catch (Exception e) { fehler = ExceptionDispatchInfo.Capture(e); }
                fertig.Set();
            });
            fertig.Wait();
            fehler?.Throw();
        }

        public void Dispose()
        {
            run(() => game.Dispose());
            aufträge.CompleteAdding();
        }
    }

    public class SpielTests : IClassFixture<Spiel>
    {
        readonly Spiel s;

        public SpielTests(Spiel spiel)
        {
            s = spiel;
        }

        T feld<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        T feld<T>(string name)
        {
            return feld<T>(s.game, name);
        }

        /// <summary>
        /// The game's clock, as its last frame saw it.
        /// </summary>
        GameTime zeit()
        {
            return (GameTime)typeof(Game).GetField("_gameTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.game);
        }

        /// <summary>
        /// The title menu: the game's first frame, or a restart of the shared game.
        /// </summary>
        void titel()
        {
            if (s.gestartet)
                s.game.Restart(zeit());
            s.game.RunOneFrame();
            s.gestartet = true;
        }

        [Fact]
        public void Start()
        {
            s.run(() =>
            {
                titel();
                Assert.False(feld<bool>("play"));
                Assert.Equal(new Rectangle(360, 160, 70, 35), feld<Interface[]>("InterfaceItems")[1].getRecNeed());
                Assert.Equal("Play", feld<string>(feld<Interface[]>("InterfaceItems")[1], "Aussage"));
                Assert.Equal(3, feld<List<Schütze>>("BS").Count);
                Assert.Equal(450, feld<GrundAni[]>("Wall")[7].getGrundAniVec().Y);
            });
        }
    }
}
