/*
 * Runs xUnit tests against one shared Game1 that lives on a worker thread of its own: each test
 * hands its body to Spiel.run, which queues it on that thread, blocks until it ends and rethrows
 * any failure. Inside a body the tests drive the game either by whole frames, with taps and Back
 * presses fed through PhoneInput, or by calling PlayTrueUpdate and the level methods directly with
 * a GameTime built from the test's own clock. Private game state is read by reflection on field
 * names. Because the game is shared and its exit is cancelled, each test begins with titel, which
 * restarts the game after its first use.
 */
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
        /// <summary>
        /// Jobs for the game thread; run adds them and the thread's loop takes them one at a time,
        /// in order.
        /// </summary>
        readonly BlockingCollection<Action> aufträge = new BlockingCollection<Action>();
        public Game1 game;
        public PhoneInput eingabe;
        /// <summary>
        /// Set after the first title frame, so that later calls to titel restart the shared game
        /// instead of relying on a fresh start.
        /// </summary>
        public bool gestartet = false;
        /// <summary>
        /// Counts Exiting events; tests compare it before and after a tap or Back to see whether an
        /// exit was requested.
        /// </summary>
        public int beendet = 0;

        public Spiel()
        {
            // The consuming loop blocks while the queue is empty and ends after CompleteAdding;
            // IsBackground keeps the thread from holding the test process open.
            new Thread(() => { foreach (Action a in aufträge.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
            // The game and its input are built on the worker thread, so all of the game's graphics
            // work stays on that thread.
            run(() =>
            {
                game = new Game1();
                eingabe = new PhoneInput(game);
                game.Components.Add(eingabe);
                // Cancelling every exit keeps the shared game running for the next test.
                game.Exiting += (sender, e) => { beendet++; e.Cancel = true; };
            });
        }

        /// <summary>
        /// Must be called from outside the game thread: a call from inside would queue its job
        /// behind the very job that is waiting, and fertig.Wait would never return.
        /// </summary>
        public void run(Action a)
        {
            // Captured rather than rethrown at once, so the failure keeps its original stack when
            // it is thrown on the caller's thread.
            ExceptionDispatchInfo fehler = null;
            ManualResetEventSlim fertig = new ManualResetEventSlim();
            aufträge.Add(() =>
            {
                try { a(); }
                catch (Exception e) { fehler = ExceptionDispatchInfo.Capture(e); }
                // Reached whether or not a() threw, so the caller never waits on a failed job.
                fertig.Set();
            });
            fertig.Wait();
            // Rethrows on the test thread, where xUnit reports it as the test's failure.
            fehler?.Throw();
        }

        public void Dispose()
        {
            // The game is disposed on its own thread before the queue closes and the loop ends.
            run(() => game.Dispose());
            aufträge.CompleteAdding();
        }
    }

    public class SpielTests : IClassFixture<Spiel>
    {
        readonly Spiel s;
        /// <summary>
        /// The test's own clock, for the jobs that wait on the game's clock.
        /// </summary>
        TimeSpan uhr;

        /// <summary>
        /// xUnit passes the same Spiel instance to every test of this class.
        /// </summary>
        public SpielTests(Spiel spiel)
        {
            s = spiel;
        }

        static T feld<T>(object o, string name)
        {
            // Looks up the field on the object's runtime type, so private fields declared on a
            // base class are not found; an unknown name makes GetField return null and GetValue
            // then throws a NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        T feld<T>(string name)
        {
            return feld<T>(s.game, name);
        }

        List<Enemy> E
        {
            get { return feld<List<Enemy>>("E"); }
        }

        List<Schütze> BS
        {
            get { return feld<List<Schütze>>("BS"); }
        }

        string text(int i)
        {
            // Tests read item 1 as Play and item 3 as Credits or Back.
            return feld<string>(feld<Interface[]>("InterfaceItems")[i], "Aussage");
        }

        /// <summary>
        /// The game's clock, as its last frame saw it.
        /// </summary>
        GameTime zeit()
        {
            // Uses typeof(Game) because _gameTime is private to the base class and would not be
            // found through Game1's own type.
            return (GameTime)typeof(Game).GetField("_gameTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.game);
        }

        GameTime zeit(TimeSpan t)
        {
            // Total time t, with one frame's target time as the elapsed time.
            return new GameTime(t, s.game.TargetElapsedTime);
        }

        void bild(int anzahl)
        {
            for (int i = 0; i < anzahl; i++)
                s.game.RunOneFrame();
        }

        void tippe(float x, float y)
        {
            // Press and release each get their own frame, so the game sees the down and the up in
            // separate updates.
            s.eingabe.touch(new Vector2(x, y), true);
            bild(1);
            s.eingabe.touch(new Vector2(x, y), false);
            bild(1);
        }

        void zurück()
        {
            s.eingabe.back();
            // The Back press lasts only for the next update, which this single frame runs.
            bild(1);
        }

        /// <summary>
        /// The title menu: the game's first frame, or a restart of the shared game.
        /// </summary>
        void titel()
        {
            // Restart receives the game's own last clock.
            if (s.gestartet)
                s.game.Restart(zeit());
            bild(1);
            s.gestartet = true;
        }

        /// <summary>
        /// A touch on Play. Where a dwarf is to be alone, it spawns first, an hour ahead of the
        /// game's clock, so that no other follows.
        /// </summary>
        void spielen(bool allein)
        {
            titel();
            if (allein)
                s.game.Level1(zeit(TimeSpan.FromHours(1)));
            // 380,175 lies inside Play's rectangle 360,160,70,35 (x 360 to 430, y 160 to 195), as
            // Start checks.
            tippe(380, 175);
            // The test clock continues from the game's clock at the moment the level began.
            uhr = zeit().TotalGameTime;
        }

        /// <summary>
        /// One update of the level on the test's own clock, a frame's time later.
        /// </summary>
        void update()
        {
            // Each call moves the test clock one target frame ahead and drives the level by that
            // clock, not by the frame loop.
            uhr += s.game.TargetElapsedTime;
            s.game.PlayTrueUpdate(zeit(uhr));
        }

        /// <summary>
        /// The enemies walk until all of them attack the wall.
        /// </summary>
        void zurMauer()
        {
            // Capped at 400 updates; TrueForAll is true on an empty list, so with no enemy the
            // loop ends at once.
            for (int i = 0; i < 400 && !E.TrueForAll(e => e.getFight()); i++)
                update();
        }

        /// <summary>
        /// Frames run until the middle archer can shoot again.
        /// </summary>
        void bereit()
        {
            // Ready means not shooting and the arrow back at its rest point 100,270; the 200-frame
            // cap keeps a stuck arrow from hanging the test.
            for (int i = 0; i < 200 && (feld<bool>(BS[0], "schiesst") || feld<Vector2>(BS[0], "ArrowVec") != new Vector2(100, 270)); i++)
                bild(1);
        }

        /// <summary>
        /// A touch at x 306: the middle archer's arrow falls on an enemy at the wall.
        /// </summary>
        void schieße()
        {
            bereit();
            tippe(306, 300);
            // The second wait lets the arrow land and reset, so the hit is counted before the
            // caller asserts.
            bereit();
        }

        [Fact]
        public void Start()
        {
            s.run(() =>
            {
                titel();
                Assert.False(feld<bool>("play"));
                Assert.Equal("Play", text(1));
                Assert.Equal(new Rectangle(360, 160, 70, 35), feld<Interface[]>("InterfaceItems")[1].getRecNeed());
                Assert.Equal(3, BS.Count);
                Assert.Equal(450, feld<GrundAni[]>("Wall")[7].getGrundAniVec().Y);
            });
        }

        [Fact]
        public void PlayStartetDasLevel()
        {
            s.run(() =>
            {
                spielen(false);
                Assert.True(feld<bool>("play"));
                for (int i = 0; i < 60 && E.Count == 0; i++)
                    bild(1);
                Assert.Single(E);
                Assert.Contains("Zwerg", E[0].getEnemyTex().Name);
                float x = E[0].getEnemyVec().X;
                Assert.InRange(x, 890, 898);
                bild(5);
                Assert.True(E[0].getEnemyVec().X < x);
            });
        }

        [Fact]
        public void SchützenTreffenUndPunkteZählen()
        {
            s.run(() =>
            {
                spielen(true);
                zurMauer();
                tippe(306, 300);
                // One touch makes all three archers shoot together.
                Assert.True(BS.TrueForAll(b => feld<bool>(b, "schiesst")));
                float höchste = 270;
                float weiteste = 100;
                // Runs until the dwarf's life falls from 2, tracking the highest point (smallest
                // Y) and the farthest X of the middle archer's arrow.
                for (int i = 0; i < 200 && E[0].getLeben() == 2; i++)
                {
                    bild(1);
                    höchste = Math.Min(höchste, feld<Vector2>(BS[0], "ArrowVec").Y);
                    weiteste = Math.Max(weiteste, feld<Vector2>(BS[0], "ArrowVec").X);
                }
                // The arrow rose in an arc, flew toward the touch, took a life point and is spent.
                Assert.Equal(new Vector2(290, 270), feld<Vector2>(BS[0], "gegner"));
                Assert.True(höchste < 240);
                Assert.True(weiteste > 250);
                Assert.Equal(1, E[0].getLeben());
                Assert.Equal(new Vector2(100, 270), feld<Vector2>(BS[0], "ArrowVec"));
                // A hit that leaves a life earns no points; the kill below earns 5.
                Assert.Equal(0, Game1.Punkte);
                schieße();
                Assert.Empty(E);
                Assert.Equal(5, Game1.Punkte);
            });
        }

        [Fact]
        public void SchussNurRechtsUndNurEinerZugleich()
        {
            s.run(() =>
            {
                spielen(true);
                tippe(150, 300);
                // A touch at x 150 fires nothing, while one at x 400 fires every archer.
                Assert.False(BS.Exists(b => feld<bool>(b, "schiesst")));
                tippe(400, 300);
                Assert.True(BS.TrueForAll(b => feld<bool>(b, "schiesst")));
                tippe(600, 300);
                // A touch at x 600 while the arrows fly leaves the target where the x 400 touch
                // set it.
                Assert.Equal(new Vector2(384, 270), feld<Vector2>(BS[0], "gegner"));
            });
        }

        [Fact]
        public void JederGegnerWirdGetroffenDerNeuesteZuerst()
        {
            s.run(() =>
            {
                spielen(true);
                // A second dwarf, two hours ahead for the same reason as the first.
                s.game.Level1(zeit(TimeSpan.FromHours(2)));
                zurMauer();
                for (int i = 0; i < 4; i++)
                    schieße();
                Assert.Empty(E);
                Assert.Equal(10, Game1.Punkte);
            });
        }

        [Fact]
        public void BelagerungBisZumEnde()
        {
            s.run(() =>
            {
                spielen(true);
                // Preset, so the test can see the end of the game reset the points to 0.
                Game1.Punkte = 5;
                List<int> schläge = new List<int>();
                int vorher = Game1.WallLeben;
                // The break skips the checks on the update that ends the game, where the wall is
                // reset.
                for (int i = 0; i < 5000 && feld<bool>("play"); i++)
                {
                    update();
                    if (!feld<bool>("play"))
                        break;
                    if (Game1.WallLeben != vorher)
                    {
                        // Each attack cycle takes the dwarf's 10 from the wall, once.
                        Assert.Equal(vorher - 10, Game1.WallLeben);
                        schläge.Add(i);
                        vorher = Game1.WallLeben;
                        GrundAni segment = feld<GrundAni[]>("Wall")[4];
                        if (vorher == 70)
                            Assert.Equal("Wall//WallDownDamaged", segment.getGrundAniTex().Name);
                        if (vorher == 50)
                            Assert.Equal("Wall//WallDownDamaged2", segment.getGrundAniTex().Name);
                        // At 80 the segment stays at x 200; from 70 down it sits at 223.
                        Assert.Equal(vorher > 75 ? 200 : 223, segment.getGrundAniVec().X);
                    }
                }
                // Nine hits take the wall from 100 to 10; the tenth ends the game, which resets
                // the wall to 100 and the points to 0, as asserted below.
                Assert.Equal(9, schläge.Count);
                for (int i = 2; i < schläge.Count; i++)
                    Assert.Equal(schläge[1] - schläge[0], schläge[i] - schläge[i - 1]);
                Assert.True(schläge[1] - schläge[0] >= 13 * 3);
                Assert.False(feld<bool>("play"));
                Assert.Equal(0, Game1.Punkte);
                Assert.Equal(100, Game1.WallLeben);
            });
        }

        [Fact]
        public void LevelWechselBisLevelDrei()
        {
            s.run(() =>
            {
                spielen(false);
                Game1.Punkte = 7;
                Game1.WallLeben = 60;
                List<Schütze> alteSchützen = BS;
                // A jump of 51 seconds ends level 1 in a single update.
                uhr += TimeSpan.FromSeconds(51);
                s.game.PlayTrueUpdate(zeit(uhr));
                Assert.Equal(2, feld<int>("Level"));
                Assert.True(feld<bool>("pause"));
                Assert.True(feld<bool>("isLevelVisible"));
                Assert.Equal(100, Game1.WallLeben);
                Assert.Equal("Wall//Walldown1", feld<GrundAni[]>("Wall")[4].getGrundAniTex().Name);
                Assert.NotSame(alteSchützen, BS);
                Assert.Equal(3, BS.Count);
                Assert.Equal(7, Game1.Punkte);
                // The tap at 650,445 continues from the level screen.
                tippe(650, 445);
                Assert.False(feld<bool>("pause"));
                Assert.False(feld<bool>("isLevelVisible"));
                for (int i = 0; i < 60 && E.Count == 0; i++)
                    bild(1);
                Assert.Contains("Sword", E[0].getEnemyTex().Name);
                // Level2 is called directly every 2 seconds of test clock, at most 200 times,
                // until a dwarf joins the swordsmen.
                for (int i = 0; i < 200 && !E.Exists(e => e.getEnemyTex().Name.Contains("Zwerg")); i++)
                {
                    uhr += TimeSpan.FromSeconds(2);
                    s.game.Level2(zeit(uhr));
                }
                Assert.Contains(E, e => e.getEnemyTex().Name.Contains("Zwerg"));
                // Another 60 seconds ends level 2; a tap on the level 3 screen returns to the
                // title with level 1 and 0 points.
                uhr += TimeSpan.FromSeconds(60);
                s.game.PlayTrueUpdate(zeit(uhr));
                Assert.Equal(3, feld<int>("Level"));
                tippe(650, 445);
                Assert.False(feld<bool>("play"));
                Assert.Equal(1, feld<int>("Level"));
                Assert.Equal(0, Game1.Punkte);
            });
        }

        [Fact]
        public void PausenStreckenDasLevel()
        {
            s.run(() =>
            {
                spielen(false);
                zurück();
                Assert.True(feld<bool>("pause"));
                // Twenty frames pass inside the pause; PauseTime measures its length.
                bild(20);
                tippe(650, 445);
                Assert.False(feld<bool>("pause"));
                TimeSpan erste = feld<TimeSpan>("PauseTime");
                Assert.True(erste.TotalSeconds > 0.5);
                // Each pause lengthens LevelTimer by its own length plus 0.5 s: a 0.6 s pause
                // gives 50 + 0.6 + 0.5 = 51.1 s, compared to 6 digits.
                Assert.Equal(50 + erste.TotalSeconds + 0.5, feld<TimeSpan>("LevelTimer").TotalSeconds, 6);
                zurück();
                bild(10);
                tippe(650, 445);
                TimeSpan zweite = feld<TimeSpan>("PauseTime");
                Assert.Equal(50 + erste.TotalSeconds + zweite.TotalSeconds + 1, feld<TimeSpan>("LevelTimer").TotalSeconds, 6);
                zurück();
                // The first Back pauses, the second leaves the pause for the title.
                zurück();
                Assert.False(feld<bool>("play"));
                Assert.False(feld<bool>("pause"));
                Assert.Equal("Play", text(1));
            });
        }

        [Fact]
        public void CreditsUndZurück()
        {
            s.run(() =>
            {
                titel();
                // On the title screen, 650,445 toggles the credits.
                tippe(650, 445);
                Assert.True(feld<bool>("impressum"));
                Assert.Equal("Back", text(3));
                tippe(650, 445);
                Assert.False(feld<bool>("impressum"));
                Assert.Equal("Credits", text(3));
                // The credits open a third time, so that Back closes them without requesting an
                // exit.
                tippe(650, 445);
                int beendet = s.beendet;
                zurück();
                Assert.False(feld<bool>("impressum"));
                Assert.Equal("Play", text(1));
                Assert.Equal(beendet, s.beendet);
            });
        }

        [Fact]
        public void ExitUndBackBeenden()
        {
            s.run(() =>
            {
                titel();
                int beendet = s.beendet;
                // 380,405 is Exit on the title; the exit is counted once and cancelled.
                tippe(380, 405);
                Assert.Equal(beendet + 1, s.beendet);
                // Back on the title requests an exit as well.
                zurück();
                Assert.Equal(beendet + 2, s.beendet);
            });
        }
    }
}
