/*
 * Moves an enemy left by Geschwindigkeit pixels per Update and cycles a walk animation, with one
 * frame change at most every 0.1 s. Once its X drops below 300, it switches once to an attack
 * animation. Each time that animation shows frame 6, it subtracts Dmg from Game1.WallLeben.
 * EnemyLoadContent must run before Update or EnemyDraw, because it fills both frame arrays and
 * sets the first texture that Update reads. The hit box tracks the current texture, offset by a
 * third of its size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Archer_Defense
{
    class Enemy
    {
        Texture2D EnemyTex;
        Vector2 EnemyVec;
        ContentManager Content;
        Rectangle HitBox;
        GrundAni[] Animation;
        GrundAni[] AttackAni;

        TimeSpan prevAniTime;
        TimeSpan AniTime = TimeSpan.FromSeconds(0.1f);

        int Leben;
        /// <summary>
        /// Starts at 1 because EnemyLoadContent already shows walk frame 0.
        /// </summary>
        int zähler = 1;
        int attackzähler = 0;
        float Geschwindigkeit;
        int Dmg;
        int PunkteGive = 0;

        bool fight = false;
        bool tot = false;
        bool amLeben = true;

        public Enemy(Vector2 EV , int L , float geschw , int D ,  int PG , ContentManager C)
        {
            EnemyVec = EV;
            Leben = L;
            Geschwindigkeit = geschw;
            Dmg = D;
            Content = C;
            // Only the 20x40 size set here lasts; Update moves the box every call.
            HitBox = new Rectangle((int)EnemyVec.X, (int)EnemyVec.Y, 20, 40);
            PunkteGive = PG;
        }

        public void EnemyLoadContent(String LaufTex , String AttackTex , int LaufAniLength , int AttackAniLength)
        {

            Animation = new GrundAni[LaufAniLength];
            AttackAni = new GrundAni[AttackAniLength];

            for (int i = 0; i < Animation.Length; i++)
            {
                // Frames load by appending the index to the asset name, so LaufTex "X" with length
                // 3 loads X0, X1 and X2.
                Animation[i] = new GrundAni(Content.Load<Texture2D>(LaufTex + i));

            }

            EnemyTex = Animation[0].getGrundAniTex();

            for (int i = 0; i < AttackAni.Length; i++)
            {
                AttackAni[i] = new GrundAni(Content.Load<Texture2D>(AttackTex + i));
            }
        }

        public void Update(GameTime gameTime)
        {
            if (!fight)
            {
                EnemyVec += new Vector2(-Geschwindigkeit, 0);

                // Walk and attack animations share prevAniTime, so frames advance only after more
                // than 0.1 s since the last advance of either one.
                if (gameTime.TotalGameTime - prevAniTime > AniTime)
                {

                    // Wraps before indexing, so the index stays within 0 to Length-1.
                    if (zähler == Animation.Length) zähler = 0;
                    EnemyTex = Animation[zähler].getGrundAniTex();
                    zähler++;

                    prevAniTime = gameTime.TotalGameTime;
                }

            }

     

            // For example, a 96x96 texture at (400,200) puts the box at (432,232).
            HitBox.X = (int)EnemyVec.X + (EnemyTex.Width/3);
            HitBox.Y = (int)EnemyVec.Y + (EnemyTex.Height/3);

            // Runs only once per fight, because it requires fight to be false; setFight(false)
            // re-arms it.
            if (EnemyVec.X < 300 && !fight)
            {
                fight = true;

                EnemyTex = AttackAni[0].getGrundAniTex();

                // Attack frames wider than 96 pixels are shifted 16 pixels up and left.
                if (EnemyTex.Width > 96)
                {
                    EnemyVec.X -= 16;
                    EnemyVec.Y -= 16;
                }

            }       

            if(fight)
            {
                if (gameTime.TotalGameTime - prevAniTime > AniTime)
                {

                    if (attackzähler == AttackAni.Length) attackzähler = 0;
                    EnemyTex = AttackAni[attackzähler].getGrundAniTex();
                    // Damage lands once per attack cycle, and only if AttackAni has at least 7
                    // frames; with fewer, index 6 is never reached.
                    if (attackzähler == 6) Game1.WallLeben -= Dmg;
                    attackzähler++;

                    prevAniTime = gameTime.TotalGameTime;
                }
            }


        }

        /// <summary>
        /// Does not reset attackzähler, so a resumed attack continues from the stored frame.
        /// </summary>
        public void setFight(bool f)
        {
            fight = f;
        }

        public void setEnemyTex(Texture2D ET)
        {
            EnemyTex = ET;
        }

        public void setEnemyVec(Vector2 EV)
        {
            EnemyVec = EV;
        }

        public void setLeben(int L)
        {
            Leben = L;
        }

        public void setGeschw(float geschw)
        {
            Geschwindigkeit = geschw;
        }

        public void setDmg(int D)
        {
            Dmg = D;
        }

        public void setAmLeben(bool AL)
        {
            amLeben = AL;
        }

        public void setTot(bool T)
        {
            tot = T;
        }

        public bool getFight()
        {
            return fight;
        }

        public Texture2D getEnemyTex()
        {
            return EnemyTex;
        }

        public Vector2 getEnemyVec()
        {
            return EnemyVec;
        }

        public int getLeben()
        {
            return Leben;
        }

        public float getGeschwindigkeit()
        {
            return Geschwindigkeit;
        }

        public int getDmg()
        {
            return Dmg;
        }

        public bool getAmLeben()
        {
            return amLeben;
        }

        public bool getTot()
        {
            return tot;
        }

        public Rectangle getHitBox()
        {
            return HitBox;
        }

        public int getPunkteGive()
        {
            return PunkteGive;
        }

        public void EnemyDraw(SpriteBatch sb)
        {
            // Draws unscaled with its top-left at EnemyVec, not at the hit box.
            sb.Draw(EnemyTex, EnemyVec, Color.White);
        }
    }
}
