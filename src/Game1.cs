/*
 * A touch-controlled defense game on the XNA Game loop: three archers stand at a wall and shoot at
 * enemies that spawn on the right and come toward it, and the run ends when the wall's life
 * reaches zero. Update switches on the play, pause and impressum flags: the menu and credits
 * screens go through PlayFalseUpdate, while the battle goes through PlayTrueUpdate, which spawns
 * enemies for the current level, updates archers and enemies, resolves hits in Kollision and moves
 * to the next level when the level clock runs out. Restart and newLevelRestart reset the shared
 * fields and call LoadContent again to rebuild archers, background and menu. Draw follows the same
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;


namespace Archer_Defense
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
     
        //Anfang System
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        
        //Anfang Attribute
        int wallDmgStat = 0;
        Texture2D mHealthBar;
        /// <summary>
        /// Score, public and static, so code outside this class can read and change it; Kollision
        /// adds to it and Restart sets it back to 0.
        /// </summary>
        public static int Punkte = 0;
        /// <summary>
        /// Wall life, kept in 0..100 by the clamp at the end of PlayTrueUpdate; exactly 0 ends the
        /// run.
        /// </summary>
        public static int WallLeben = 100;        
        /// <summary>
        /// True while the battle runs; false shows the menu or credits screen.
        /// </summary>
        bool play = false;
        /// <summary>
        /// Freezes all gameplay and menu updates; set by the Back button during play and by
        /// newLevelRestart between levels.
        /// </summary>
        bool pause = false;
        /// <summary>
        /// True while the credits screen replaces the menu entries.
        /// </summary>
        bool impressum = false;
        /// <summary>
        /// Shows the bouncing level banner while the game is paused after a level change.
        /// </summary>
        bool isLevelVisible = false;
        /// <summary>
        /// Current direction of the banner's sideways bounce.
        /// </summary>
        bool left = true;
        Point[] p = new Point[3];
        /// <summary>
        /// Four menu entries whose index decides their action in PlayFalseUpdate: 1 Play, 2 Exit, 3
        /// Credits or Back.
        /// </summary>
        Interface[] InterfaceItems = new Interface[4];
        /// <summary>
        /// Point is built from a texture and a position, so it is the game's own type in this
        /// namespace, not the XNA integer point.
        /// </summary>
        Point[] InterfacePic = new Point[2];

        //BS Attribute
        List<Schütze> BS = new List<Schütze>();

        //EnemyText Attribute
        float abstände = 50;//float, damit die Pfeile 3er Schüsse dann korrekt passen!
        
        //Enemy Attribute
        List<Enemy> E = new List<Enemy>(10);
        /// <summary>
        /// Total game time of the last spawn; the next spawn waits until SpawnTime has passed since
        /// then.
        /// </summary>
        TimeSpan prevSpawnTime;
        /// <summary>
        /// Length of the current level, lengthened by every pause.
        /// </summary>
        TimeSpan LevelTimer;
        /// <summary>
        /// Total game time at which the current level started.
        /// </summary>
        TimeSpan prevLevelTimer;
        TimeSpan PauseTime;
        TimeSpan prevPauseTime;
        /// <summary>
        /// Delay before the first spawn; each spawn then draws a new random delay.
        /// </summary>
        TimeSpan SpawnTime = TimeSpan.FromSeconds(1.5);

        //Grund Attribute
        GrundAni BackGrundAni;
        /// <summary>
        /// Five path tiles laid out by BackGroundLoadC.
        /// </summary>
        GrundAni[] Erdboden = new GrundAni[5];
        /// <summary>
        /// Eight wall segments stacked top to bottom.
        /// </summary>
        GrundAni[] Wall = new GrundAni[8];
        int XPlusDmg = 23;
        int Level = 1;
        /// <summary>
        /// Seconds per level before any pause time is added.
        /// </summary>
        int LSek = 50;

        //Font
        SpriteFont Leben;
        SpriteFont PunkteFont;
        SpriteFont NewLevelf;
        /// <summary>
        /// Same rectangle as the Credits menu entry, so Resume is touched where Credits sits on the
        /// menu.
        /// </summary>
        Rectangle ResumeButton = new Rectangle(600, 430, 100, 35);
        /// <summary>
        /// Top left of the level banner; its bounce treats the banner as 260 pixels wide.
        /// </summary>
        Vector2 NewLevVec = new Vector2(0, 220);

        //Anfang Methoden
        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // 333333 ticks of 100 ns are about 33.3 ms, so Update aims for about 30 calls per
            // second.
            this.TargetElapsedTime = System.TimeSpan.FromTicks(333333);
            // While the window is inactive the loop sleeps one second between frames.
            this.InactiveSleepTime = new TimeSpan(0, 0, 1);
        }

        protected override void Initialize()
        {
            
            base.Initialize();
        }

        //custom LoadContent
        protected override void LoadContent()
        {
            // Restart and newLevelRestart run LoadContent again, so the old SpriteBatch goes first.
            if (spriteBatch != null)
                spriteBatch.Dispose();
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // BSLoadC appends to BS, so callers must have emptied or replaced the list first or
            // the archers would double.
            BSLoadC();
            BackGroundLoadC();
            InterfaceLoadC();
            
        }

        //custom LoadContent für BS
        public void BSLoadC()
        {
            // Added in the order centre (x 50), left (x 0), right (x 100); PlayTrueUpdate relies
            // on this order when it passes 0, -abstände and abstände. Each arrow starts 50 px
            // right of and 20 px below its archer.
            BS.Add(new Schütze(Content.Load<Texture2D>("SchützeAnimation//shoot1"), new Vector2(50, 250),
                Content.Load<Texture2D>("Pfeil//Pfeil2"), new Vector2(100, 270), Content));
            BS.Add(new Schütze(Content.Load<Texture2D>("SchützeAnimation//shoot1"), new Vector2(50 - abstände, 250),
                Content.Load<Texture2D>("Pfeil//Pfeil2"), new Vector2(100 - abstände, 270), Content));
            BS.Add(new Schütze(Content.Load<Texture2D>("SchützeAnimation//shoot1"), new Vector2(50 + abstände, 250),
                Content.Load<Texture2D>("Pfeil//Pfeil2"), new Vector2(100 + abstände, 270), Content));
            for (int i = 0; i < BS.Count(); i++)
            {
                // Each archer loads its own content only after it is constructed.
                BS[i].SchützeLoadContent();
            }
        }

        //customLoadContent für BackGround
        public void BackGroundLoadC()
        {
            BackGrundAni = new GrundAni(Content.Load<Texture2D>("Hintergrund//Ground2"), new Vector2(0, 0));
            // Tiles step left by 185: x = 615, 430, 245, 60 and -125, all at y 220.
            int abstand2 = 185;
            for (int i = 0; i < Erdboden.Length; i++)
            {
                
                Erdboden[i] = new GrundAni(Content.Load<Texture2D>("Hintergrund//Weg2"), new Vector2(800-abstand2, 220));
                abstand2 += 185;
            }
            // Segments alternate two textures and are stacked from y -40, each starting where the
            // previous one's height ends.
            int hoch = -40;
            int RechtsLinks = 200;
            Wall[0] = new GrundAni(Content.Load<Texture2D>("Wall//Walldown1"), new Vector2(RechtsLinks, hoch));
            hoch += Wall[0].getGrundAniTex().Height;
            Wall[1] = new GrundAni(Content.Load<Texture2D>("Wall//Walldown2"), new Vector2(RechtsLinks, hoch));
            hoch += Wall[1].getGrundAniTex().Height;
            Wall[2] = new GrundAni(Content.Load<Texture2D>("Wall//Walldown1"), new Vector2(RechtsLinks, hoch));
            hoch += Wall[2].getGrundAniTex().Height;
            Wall[3] = new GrundAni(Content.Load<Texture2D>("Wall//Walldown2"), new Vector2(RechtsLinks, hoch));
            hoch += Wall[3].getGrundAniTex().Height;
            Wall[4] = new GrundAni(Content.Load<Texture2D>("Wall//Walldown1"), new Vector2(RechtsLinks, hoch));
            hoch += Wall[4].getGrundAniTex().Height;
            Wall[5] = new GrundAni(Content.Load<Texture2D>("Wall//Walldown2"), new Vector2(RechtsLinks, hoch));
            hoch += Wall[5].getGrundAniTex().Height;
            Wall[6] = new GrundAni(Content.Load<Texture2D>("Wall//Walldown1"), new Vector2(RechtsLinks, hoch));
            hoch += Wall[6].getGrundAniTex().Height;
            Wall[7] = new GrundAni(Content.Load<Texture2D>("Wall//Walldown2"), new Vector2(RechtsLinks, hoch));

        }

        public void InterfaceLoadC()
        {
            // Set here so every LoadContent, and so every restart or new level, resets the level
            // length to LSek.
            LevelTimer = TimeSpan.FromSeconds(LSek);
            // Main menu layout; index 0 is only a title and has no action.
            InterfaceItems[0] = new Interface(new Rectangle(250, 60, 100, 100), Content.Load<SpriteFont>("spritefonts//Überschrift"), "Archer Defense");
            InterfaceItems[1] = new Interface(new Rectangle(360, 160, 70, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Play");
            InterfaceItems[2] = new Interface(new Rectangle(360, 390, 70, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Exit");
            InterfaceItems[3] = new Interface(new Rectangle(600, 430, 100, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Credits");
            // Two decorative images shown on the main menu only.
            InterfacePic[0] = new Point(Content.Load<Texture2D>("Links"), new Vector2(150, 30));
            InterfacePic[1] = new Point(Content.Load<Texture2D>("Rechts"), new Vector2(540, 25));
            Leben = Content.Load<SpriteFont>("spritefonts//forAll");
            PunkteFont = Content.Load<SpriteFont>("spritefonts//forPunkte");
            NewLevelf = Content.Load<SpriteFont>("spritefonts//NewLevelFont");
            mHealthBar = Content.Load<Texture2D>("Interface//healthbar");
        }
    
        protected override void UnloadContent()
        {}

        /// <summary>
        /// Gameplay and menu updates run only while not paused; Back and the Resume touch are
        /// handled first.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            //Anfang GameControl
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
            {
                // Back on the main menu quits the game.
                if(play == false && impressum == false)
                    this.Exit();
                // Back while paused goes to the menu; this is tested before the play branch, so
                // the same press does not pause again.
                if(pause == true)
                {
                    play = false;
                    pause = false;
                    Restart(gameTime);
                }
                // Back during battle pauses it and records the start of the pause.
                if(play == true)
                {
                    pause = true;
                    prevPauseTime = gameTime.TotalGameTime;
                }
                // Back on the credits screen restores the four main menu entries.
                if(impressum == true)
                {
                    impressum = false;
                    InterfaceItems[0] = new Interface(new Rectangle(250, 60, 100, 100), Content.Load<SpriteFont>("spritefonts//Überschrift"), "Archer Defense");
                    InterfaceItems[1] = new Interface(new Rectangle(360, 160, 70, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Play");
                    InterfaceItems[2] = new Interface(new Rectangle(360, 390, 70, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Exit");
                    InterfaceItems[3] = new Interface(new Rectangle(600, 430, 100, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Credits");
                    
                }
            }
            //PauseTrue
            if(pause == true)
            {
                // Only the Resume rectangle responds to touch while paused; edges do not count, as
                // the comparisons are strict.
                TouchCollection touchCollectionResume = TouchPanel.GetState();
                foreach (TouchLocation tc in touchCollectionResume)
                {
                    if (tc.State == TouchLocationState.Pressed && tc.Position.X > ResumeButton.X
                        && tc.Position.X < ResumeButton.X + ResumeButton.Width && tc.Position.Y > ResumeButton.Y &&
                        tc.Position.Y < ResumeButton.Y + ResumeButton.Height)
                    {
                        pause = false;
                        PauseTime = gameTime.TotalGameTime - prevPauseTime;
                        // The level clock is stretched by the whole pause length plus half a
                        // second, on top of earlier pauses, measured from the unchanged
                        // prevLevelTimer. Example: LSek 50 and a 12 s pause give a 62.5 s limit.
                        LevelTimer = TimeSpan.FromSeconds(LevelTimer.TotalSeconds + (PauseTime.TotalSeconds) + 0.5);
                        // Resuming also hides the level banner.
                        if(isLevelVisible == true)
                            isLevelVisible = false;
                    }
                }
                    // The banner moves 5 px per frame and turns when its left edge passes 0 or its
                    // right edge, x + 260, passes 800.
                    if (isLevelVisible == true)
                    {
                        if (left == true)
                        {
                            NewLevVec.X -= 5f;
                            if (NewLevVec.X < 0)
                            {
                                left = false;
                            }
                        }
                        if (left == false)
                        {
                            NewLevVec.X += 5f;
                            if (NewLevVec.X + 260 > 800)
                            {
                                left = true;
                            }
                                
                        }
                    }
            }
            // PlayTrueUpdate runs first; if it ends the run, PlayFalseUpdate sees play false and
            // handles the menu in the same frame.
            if (pause == false)
            {       
            PlayTrueUpdate(gameTime);
            PlayFalseUpdate(gameTime);
            }

            base.Update(gameTime);
        }

        //custom-Update
        public void PlayTrueUpdate(GameTime gameTime)
        {
            // Each frame of battle: input, archers, spawning, enemies, collisions, wall texture,
            // end check, level clock.
            if (play == true)
            {

            //Input
            TouchCollection touchCollection = TouchPanel.GetState();

            //Aktion der Schützen
            BS[0].HitUpdate(gameTime, touchCollection, 0);
            // Offsets match the archers' positions: BS[1] sits abstände to the left, BS[2]
            // abstände to the right.
            BS[1].HitUpdate(gameTime, touchCollection, -abstände);
            BS[2].HitUpdate(gameTime, touchCollection, abstände);
            foreach (Schütze s in BS)
            {
                // Arrow flight is advanced for every archer after all shots are handled.
                s.FlyUpdate(gameTime); 
            }

            //Leveleinstellungen
            switch (Level)
            {
            // Level 3 has no waves: it ends the run at once, so only levels 1 and 2 are played.
            case 1:
                Level1(gameTime);
                break;
            case 2:
                Level2(gameTime);
                break;
            case 3:
                Level3(gameTime);
                break;
            }

            //Anfang Leben der Gegner
            foreach (Enemy e in E)
            {
                // Enemies that report not alive are skipped here and in PlayTrueDraw.
                if (e.getAmLeben())
                {
                    e.Update(gameTime);
                }
            }

            //Anfang Kollision
            Kollision();

            //Anfang WallSchaden Anzeige
            if (WallLeben <= 75 && WallLeben > 50 && wallDmgStat == 0)
            {
                // Segment 4 is replaced by a damaged texture at x 223 instead of 200, keeping its
                // y; the second swap below needs stage 1 to have happened first.
                Wall[4] = new GrundAni(Content.Load<Texture2D>("Wall//WallDownDamaged"), new Vector2(223, Wall[4].getGrundAniVec().Y));
                wallDmgStat=1;
            }
            if (WallLeben <= 50 && WallLeben > 0 && wallDmgStat == 1)
            {
                Wall[4] = new GrundAni(Content.Load<Texture2D>("Wall//WallDownDamaged2"), new Vector2(223, Wall[4].getGrundAniVec().Y));
                wallDmgStat = 2;
            }


            //Ende
            if (WallLeben == 0)
            {
                play = false;
                Restart(gameTime);
            }

            //Naechstes Level, wenn Zeit um ist
            if (gameTime.TotalGameTime - prevLevelTimer > LevelTimer)
            {
                Level++;
                prevLevelTimer = gameTime.TotalGameTime;
                prevPauseTime = gameTime.TotalGameTime;
                newLevelRestart();
            }
            
            }
                // Runs every frame, even outside the battle.
                WallLeben = (int)MathHelper.Clamp(WallLeben, 0, 100);
        }

        public void Level1(GameTime gameTime)
        {
            // Spawns one enemy once SpawnTime has passed since the last spawn.
            if (gameTime.TotalGameTime - prevSpawnTime > SpawnTime)
            {
                // Enemies appear at x 900, right of every path tile, and walk in from there.
                E.Add(new Enemy(new Vector2(900, 250), 2, 2.0f, 10, 5, Content));
                E[E.Count - 1].EnemyLoadContent("Enemys//Zwerg//EnemyAnimation//RunWest", 
                    "Enemys//Zwerg//EnemyKampf//attack", 8, 13);
                prevSpawnTime = gameTime.TotalGameTime;
                Random rand = new Random();
                // Next delay is a whole 1 to 4 seconds, since Next(4) returns 0 to 3.
                SpawnTime = TimeSpan.FromSeconds(rand.Next(4) + 1);
            }
        }
        public void Level2(GameTime gameTime)
        {
            if (gameTime.TotalGameTime - prevSpawnTime > SpawnTime)
            {
                E.Add(new Enemy(new Vector2(900, 250), 1, 3.0f, 5, 3, Content));
                E[E.Count - 1].EnemyLoadContent("Enemys//Sword//LaufAni//RunWest",
                    "Enemys//Sword//AttackAni//attack", 8, 13);
                prevSpawnTime = gameTime.TotalGameTime;
                Random rand = new Random();
                // Next delay is 0.5 or 1.5 seconds, since Next(2) returns 0 or 1.
                SpawnTime = TimeSpan.FromSeconds(rand.Next(2)+0.5);
                // One draw in ten, when Next(10) returns 5, also adds a level 1 enemy at the same
                // spot.
                if (rand.Next(10) == 5)
                {
                    E.Add(new Enemy(new Vector2(900, 250), 2, 2.0f, 10, 5, Content));
                    E[E.Count - 1].EnemyLoadContent("Enemys//Zwerg//EnemyAnimation//RunWest",
                        "Enemys//Zwerg//EnemyKampf//attack", 8, 13);
                }
            }
        }
        public void Level3(GameTime gameTime)
        {
            // Reaching level 3 resets everything to the menu with score 0.
            play = false;
            Restart(gameTime);
        }

        //custom Update für Interface also ohne Play -> Kampf
        public void PlayFalseUpdate(GameTime gameTime)//Hier bleibt das Spielfeld stehen!
        {
            // Touch handling for the menu and credits screens; a press inside an entry's
            // rectangle, edges excluded, triggers that entry's index.
            if (play == false)
            {
                //Input
                TouchCollection touchCollection = TouchPanel.GetState();
                foreach (TouchLocation tc in touchCollection)
                {
                    for (int i = 0; i < InterfaceItems.Length; i++)
                    {
                        if (tc.State == TouchLocationState.Pressed && tc.Position.X > InterfaceItems[i].getRecNeed().X
                            && tc.Position.X < InterfaceItems[i].getRecNeed().X + InterfaceItems[i].getRecNeed().Width && tc.Position.Y > InterfaceItems[i].getRecNeed().Y &&
                            tc.Position.Y < InterfaceItems[i].getRecNeed().Y + InterfaceItems[i].getRecNeed().Height)
                        {
                            // During credits, entries 1 and 2 are text lines, so the impressum
                            // check keeps them from acting as Play or Exit.
                            if(i==1 && impressum==false)
                            {
                                prevLevelTimer = gameTime.TotalGameTime;//nachdem Wallkampf beendet war sollte es normal weitergehen! auf Restart verzichtet!
                                play = true;
                            }
                            if(i==2 && impressum == false)
                                this.Exit();
                            // Entry 3 toggles between Credits and Back; both use the same
                            // rectangle, so the button stays in place.
                            if (i == 3)
                            {
                                if(impressum==false)
                                {
                                    impressum = true;
                                    // The credits screen replaces all four entries with text lines
                                    // and a Back entry.
                                    InterfaceItems[0] = new Interface(new Rectangle(10, 10, 100, 100), Content.Load<SpriteFont>("spritefonts//forInterface"), "Programmer: Jan Beispiel");
                                    InterfaceItems[1] = new Interface(new Rectangle(10, 70, 70, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "For a bug report or other issues use \r\nsupport@mail.example");
                                    InterfaceItems[2] = new Interface(new Rectangle(10, 190, 70, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Graphics: Tom Muster \r\n(http://tiles.example/de)\r\n Visit the Archer Defense Blog for Updates! \r\n http://game-blog.example/");
                                    InterfaceItems[3] = new Interface(new Rectangle(600, 430, 100, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Back");
                                }
                                else
                                {
                                    impressum = false;
                                    // Back restores the same main menu layout that InterfaceLoadC
                                    // builds.
                                    InterfaceItems[0] = new Interface(new Rectangle(250, 60, 100, 100), Content.Load<SpriteFont>("spritefonts//Überschrift"), "Archer Defense");
                                    InterfaceItems[1] = new Interface(new Rectangle(360, 160, 70, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Play");
                                    InterfaceItems[2] = new Interface(new Rectangle(360, 390, 70, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Exit");
                                    InterfaceItems[3] = new Interface(new Rectangle(600, 430, 100, 35), Content.Load<SpriteFont>("spritefonts//forInterface"), "Credits");
                                }                               
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns to the main menu with score 0, full wall and level 1.
        /// </summary>
        public void Restart(GameTime gameTime)
        {
            //Restart
            Punkte = 0;
            WallLeben = 100;
            wallDmgStat = 0;
            play = false;
            pause = false;
            impressum = false;
            isLevelVisible = false;
            left = true;
            p = new Point[3];
            // Replaced with empty collections because LoadContent appends archers and refills the
            // menu entries.
            InterfaceItems = new Interface[4];

            //Base Restart
            BS = new List<Schütze>();
            abstände = 50;
            //EnemyText Restart 
            E = new List<Enemy>(10);
            SpawnTime = TimeSpan.FromSeconds(1.5);
            prevSpawnTime = TimeSpan.FromSeconds(0);
            LevelTimer = TimeSpan.FromSeconds(LSek);
            // Level clock starts again from now.
            prevLevelTimer = gameTime.TotalGameTime;
            PauseTime = TimeSpan.FromSeconds(0);
            prevPauseTime = TimeSpan.FromSeconds(0);
            // Banner starts near the centre, at x 280.
            NewLevVec = new Vector2(280, 220);
            //Grund Restart
            Level = 1;
            isLevelVisible = false;
            //Neustart
            LoadContent();
            XPlusDmg = 23;
        }

        /// <summary>
        /// Unlike Restart, keeps the score, Level and play; it pauses and shows the banner, and
        /// leaves prevLevelTimer and prevPauseTime to the caller.
        /// </summary>
        public void newLevelRestart()//Wird aufgerufen, wenn ein neues Level anfängt
        {
            pause = true;
            isLevelVisible = true;
            WallLeben = 100;
            wallDmgStat = 0;
            impressum = false;
            p = new Point[3];
            // Fresh lists so LoadContent adds exactly three archers and no enemies carry over.
            BS = new List<Schütze>();
            abstände = 50;
            E = new List<Enemy>(10);
            SpawnTime = TimeSpan.FromSeconds(1.5);
            prevSpawnTime = TimeSpan.FromSeconds(0);
            LevelTimer = TimeSpan.FromSeconds(LSek);
            PauseTime = TimeSpan.FromSeconds(0);
            NewLevVec = new Vector2(280, 220);
            XPlusDmg = 23;
            // LoadContent also rebuilds the wall, so damage textures are reset for the new level.
            LoadContent();
        }

        //Anfang Kollision
        private void Kollision()
        {
            // Walking E from its end, a removal of E[i] leaves the enemies still to be tested in
            // place.
            for (int i = E.Count - 1; i >= 0; i--)
            {
                // Each archer's hit box is tested; a hit ends that archer's flight and takes its
                // damage from the enemy's life. Example: life 5, damage 3 leaves 2; a second hit
                // reaches -1, adds the enemy's points and removes it.
                for (int j = 0; j < BS.Count; j++)
                {
                    if (E[i].getHitBox().Intersects(BS[j].getHitBox()))
                    {
                        if (E[i].getLeben() - BS[j].getDmg() <= 0)
                        {
                            E[i].setLeben(E[i].getLeben() - BS[j].getDmg());
                            BS[j].flyEnde();
                            Punkte += E[i].getPunkteGive();
                            // E[i] is gone, so the remaining archers are not tested against it.
                            E.RemoveAt(i);
                            break;
                        }
                        else
                        {
                            E[i].setLeben(E[i].getLeben() - BS[j].getDmg());
                            BS[j].flyEnde();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One sprite batch per frame; Deferred mode draws in call order, so later draws appear on
        /// top.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            PlayTrueDraw(gameTime);
            PlayfalseDraw(gameTime);

            spriteBatch.End();

            base.Draw(gameTime);
        }

        public void PlayTrueDraw(GameTime gameTime)
        {
            if (play == true)
            {
                
                // Order: background, path, enemies, wall, archers, so the wall covers enemies and
                // archers appear over the wall.
                BackGrundAni.DrawGrundAni(spriteBatch);
                for (int i = 0; i < Erdboden.Length; i++)
                    Erdboden[i].DrawGrundAni(spriteBatch);

                for (int i = 0; i < E.Count; i++)
                    if(E[i].getAmLeben())
                                E[i].EnemyDraw(spriteBatch);
                for (int i = 0; i < Wall.Length; i++)
                Wall[i].DrawGrundAni(spriteBatch);
                for (int i = 0; i < BS.Count; i++)
                    BS[i].SchützeDraw(spriteBatch);
                
                spriteBatch.DrawString(Leben, "Wall-Life", new Vector2(120, 32), Color.LightGray);
                spriteBatch.DrawString(PunkteFont, "Points: " + Punkte, new Vector2(600, 10), Color.LightGray);
                spriteBatch.DrawString(PunkteFont, "Level: " + Level, new Vector2(600, 30), Color.LightGray);
                // Time left is LevelTimer minus the time since the level start; e.g. a 50 s limit
                // after 20 s shows 30. It is hidden while paused, as game time keeps running.
                if(pause==false)
                spriteBatch.DrawString(PunkteFont, "Time left: " + 
                    (LevelTimer.TotalSeconds - (gameTime.TotalGameTime.TotalSeconds - prevLevelTimer.TotalSeconds)).ToString(), new Vector2(600, 50), Color.LightGray);

                //Leben Balken Bar
                spriteBatch.Draw(mHealthBar, new Rectangle(50, 10, mHealthBar.Width/2, 22),
                        new Rectangle(0, 45, mHealthBar.Width, 44), Color.LightGray);
                    // Three layers from the bar texture: its lower 44 px row at half width as the
                    // empty bar, the same row in gray scaled by WallLeben, then the upper row as
                    // the frame. Example: width 200 and life 60 give (200 × 0.6) / 2 = 60 px of
                    // fill in a 100 px bar.
                    spriteBatch.Draw(mHealthBar, new Rectangle(50, 10, (int)((mHealthBar.Width * (WallLeben/100.0))/2), 22),
                        new Rectangle(0, 45, mHealthBar.Width, 44), Color.Gray);
                    spriteBatch.Draw(mHealthBar, new Rectangle(50, 10, mHealthBar.Width/2, 22),
                        new Rectangle(0, 0, mHealthBar.Width, 44), Color.White);


                if (pause == true)
                {
                    // Resume is drawn at the top left of ResumeButton, the area Update checks for
                    // touches.
                    spriteBatch.DrawString(Content.Load<SpriteFont>(
                        "spritefonts//forInterface"), "Resume", new Vector2(ResumeButton.X, ResumeButton.Y), Color.DarkRed);
                    if(isLevelVisible==true)
                        spriteBatch.DrawString(NewLevelf, "Level: " + Level, NewLevVec, Color.DarkRed);
                }
            }
        }
        
        //custom-Draw für Interface also ohne Play
        public void PlayfalseDraw(GameTime gameTime)
        {
            if (play == false)
            {
                // On the credits screen the background is left out, so the text shows on black.
                if (impressum == false)
                {
                    BackGrundAni.DrawGrundAni(spriteBatch);
                    for (int i = 0; i < Erdboden.Length; i++)
                        Erdboden[i].DrawGrundAni(spriteBatch);
                }

                for (int i = 0; i < InterfaceItems.Length; i++)
                {
                    InterfaceItems[i].drawInterface(spriteBatch);
                }
                if (impressum == false)
                {
                    // The decorative images are drawn only on the main menu.
                    for (int i = 0; i < InterfacePic.Length; i++)
                    {
                        InterfacePic[i].DrawPoint(spriteBatch);
                    }
                }
            }
        }
    }
}
