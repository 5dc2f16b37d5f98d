/*
 * Drives a shooter and its arrow. HitUpdate turns a fresh touch to the right of X 150 into a
 * target and an arc height. FlyUpdate then plays 13 shooting frames and, from frame 6, moves the
 * arrow every 25 ms while its upward speed falls by a fixed step. flyEnde restores the arrow to
 * rest once it falls more than 20 pixels below the target. SchützeLoadContent must run first,
 * because HitUpdate uses p and FlyUpdate reads the frames.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input.Touch;

namespace Archer_Defense
{
    class Schütze
    {
        private GrundAni[] AnimationSchütze = new GrundAni[13];
        ContentManager Content;

        Texture2D Spieler;
        Vector2 SpielerVec;

        Texture2D Arrow;
        Vector2 ArrowVec;
        /// <summary>
        /// The resting arrow position; HitUpdate allows a new shot only when ArrowVec equals it
        /// again.
        /// </summary>
        Vector2 ArrowVecAusgang;
        Rectangle HitBox;

     
        Vector2 mittelpunktoben;
        Vector2 gegner;
        float anpassen;

        public Point[] p = new Point[3]; 

        float pfeilGeschwX = 15;
        float pfeilGeschwY = 15;


        TimeSpan prevFireTime;
        TimeSpan fireTime = TimeSpan.FromSeconds(0.025f);

        TimeSpan prevAniTime;
        TimeSpan AniTime = TimeSpan.FromSeconds(0.09f);

        bool schiesst = false;
        bool pfeilfliegt = false;
        bool pfeilsichtbar = false;

        int zähler = 0;
        float ywert = 0;
        int dmg = 1;


        

        public Schütze(Texture2D S , Vector2 SV , Texture2D A ,Vector2 AV , ContentManager C)
        {
            Spieler = S;
            SpielerVec = SV;
            Arrow = A;
            ArrowVec = AV;
            ArrowVecAusgang = AV;
            Content = C;
            // A 10x10 box offset from the shooter by the arrow texture size; FlyUpdate and flyEnde
            // later move it relative to ArrowVec.
            HitBox = new Rectangle((int)SpielerVec.X + Arrow.Width, (int)SpielerVec.Y + Arrow.Height, 10, 10);


        }

        public void SchützeLoadContent()
        {
            fireTime = TimeSpan.FromSeconds(0.025f);

            for (int a = 0; a < p.Length; a++)
            {
                p[a] = new Point(Content.Load<Texture2D>("Unbenannt"));
            }


       
    
            for(int i = 0; i < AnimationSchütze.Length; i++)
            {
                // Assets are numbered from 1, so shoot1 through shoot13 load.
                AnimationSchütze[i] = new GrundAni(Content.Load<Texture2D>("SchützeAnimation//shoot" + (i+1)), ArrowVec);
            }
            
           

        }

        public void HitUpdate(GameTime gameTime , TouchCollection touchCollection , float xloc)
        {
            foreach (TouchLocation tL in touchCollection)
            {
                // A shot starts only on a fresh press, with no animation running and the arrow at
                // rest.
                if (!schiesst && tL.State == TouchLocationState.Pressed && ArrowVecAusgang == ArrowVec)
                {
                    if (tL.Position.X > 150)
                    {
                        // Even X values are shifted 16 pixels and all others 17, fractional
                        // positions included; a touch at X 400 with xloc 0 gives a target X of
                        // 384.
                        if (tL.Position.X % 2 == 0)
                        {
                            gegner = new Vector2((int)tL.Position.X - 16 + xloc, (int)ArrowVec.Y);

                        }
                        else
                        {
                            gegner = new Vector2((int)tL.Position.X - 17 + xloc, (int)ArrowVec.Y);
                        }
                
                        // Worked case: ArrowVec (100,300) and target (384,300) give dis 284, mitte
                        // (242,300) and apex (242,229).
                        int dis = (int)gegner.X - (int)ArrowVec.X;
                        Vector2 mitte = new Vector2((int)ArrowVec.X + (dis / 2),(int)ArrowVec.Y);

                        mittelpunktoben = new Vector2(mitte.X, mitte.Y - (dis / 4));

                        // In the example above, ywert is 71 and anpassen is 15/71*7, about 1.48,
                        // so the arrow rises for roughly ywert/7, about 10 steps.
                        ywert = ArrowVec.Y - mittelpunktoben.Y;
                        anpassen = pfeilGeschwY / ywert * 7;

                        p[0].setVec(ArrowVec);
                        p[1].setVec(mittelpunktoben);
                        p[2].setVec(gegner);

                        schiesst = true;

                    }

             




                }
               
            }

           
            
        }

        

        public void FlyUpdate(GameTime gameTime)
        {
            if (gameTime.TotalGameTime - prevAniTime > AniTime && schiesst)
            {
                Spieler = AnimationSchütze[zähler].getGrundAniTex();
                zähler++;

                // With 13 frames, integer division releases the arrow when the counter reaches 6.
                if (zähler == AnimationSchütze.Length / 2)
                {
                    pfeilfliegt = true;
                    pfeilsichtbar = true;
                }
                
                prevAniTime = gameTime.TotalGameTime;

                // The animation ends and resets after the 13th frame, independent of the arrow
                // flight.
                if (zähler == AnimationSchütze.Length)
                {
                    schiesst = false;
                    zähler = 0;
                }
            }

            if (gameTime.TotalGameTime - prevFireTime > fireTime && pfeilfliegt)
            {

                // Speed drops before the move, so the first step already rises only 15-anpassen
                // pixels; a negative speed moves the arrow down the screen.
                pfeilGeschwY -= anpassen;
                ArrowVec += new Vector2(pfeilGeschwX, (-pfeilGeschwY));

                // Later checks override earlier ones, so the lowest threshold passed wins; for
                // example, speed -10 selects Pfeil7.
                if (pfeilGeschwY < 14) Arrow = Content.Load<Texture2D>("Pfeil//Pfeil2");
                if (pfeilGeschwY < 9) Arrow = Content.Load<Texture2D>("Pfeil//Pfeil3");
                if (pfeilGeschwY < 5) Arrow = Content.Load<Texture2D>("Pfeil//Pfeil4");
                if (pfeilGeschwY < 1) Arrow = Content.Load<Texture2D>("Pfeil//Pfeil5");
                if (pfeilGeschwY < -5) Arrow = Content.Load<Texture2D>("Pfeil//Pfeil6");
                if (pfeilGeschwY < -9) Arrow = Content.Load<Texture2D>("Pfeil//Pfeil7");
                if (pfeilGeschwY < -11) Arrow = Content.Load<Texture2D>("Pfeil//Pfeil8");
                if (pfeilGeschwY < -13) Arrow = Content.Load<Texture2D>("Pfeil//Pfeil9");


                HitBox.X = (int)ArrowVec.X + Arrow.Width;
                HitBox.Y = (int)ArrowVec.Y + Arrow.Height - 10;
                
                // gegner.Y equals the launch height, so flight ends once the arrow falls 20 pixels
                // below where it started.
                if (ArrowVec.Y > gegner.Y +20)
                {
                    flyEnde();

                }
          
                prevFireTime = gameTime.TotalGameTime;
            }

        }

        /// <summary>
        /// Resets speed, position, texture and visibility, so the at-rest check in HitUpdate passes
        /// again; it leaves schiesst and the animation counter alone.
        /// </summary>
        public void flyEnde()
        {
           
            pfeilfliegt = false;
            pfeilGeschwX = 15;
            pfeilGeschwY = 15;
            ArrowVec = ArrowVecAusgang;
            Arrow = Content.Load<Texture2D>("Pfeil//Pfeil2");
            pfeilsichtbar = false;
            HitBox.X = (int)ArrowVec.X + Arrow.Width;
            HitBox.Y = (int)ArrowVec.Y + Arrow.Height - 10;
        }

        public void SchützeDraw(SpriteBatch sb)
        {
            sb.Draw(Spieler, SpielerVec, Color.White);
            // The arrow appears only between its release at frame 6 and flyEnde.
            if(pfeilsichtbar) sb.Draw(Arrow, ArrowVec, Color.White);
        }


        public Rectangle getHitBox()
        {
            return HitBox;
        }
        public int getDmg()
        {
            return dmg;
        }
        public void setDmg(int d)
        {
            dmg = d;
        }

    }
}
