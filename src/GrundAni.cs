/*
 * Holds one animation frame texture and an optional position, and draws that frame untinted at the
 * position; the one-argument constructor leaves the position at (0,0).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Archer_Defense
{
    class GrundAni
    {
        Texture2D GrundAniTex;
        Vector2 GrundAniVec;

        public GrundAni(Texture2D GT , Vector2 GV)
        {
            GrundAniTex = GT;
            GrundAniVec = GV;
        }

        public GrundAni(Texture2D GT)
        {
            GrundAniTex = GT;
        }

       



        public void DrawGrundAni(SpriteBatch sb)
        {
            sb.Draw(GrundAniTex, GrundAniVec, Color.White);
        }

        public void setGrundAniVec(Vector2 GV)
        {
            GrundAniVec = GV;
        }

        public Vector2 getGrundAniVec()
        {
            return GrundAniVec;
        }

        public Texture2D  getGrundAniTex()
        {
            return GrundAniTex;
        }

    }
}
