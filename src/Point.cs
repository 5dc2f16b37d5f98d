/*
 * Pairs a texture with a position and draws it untinted. The one-argument constructor leaves the
 * position at (0,0) until setVec runs; Schütze keeps three of these as start, apex and target
 * markers for an aimed shot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Archer_Defense
{  
    class Point
    {
        Texture2D PointTex;
        Vector2 PointVec;

        public Point(Texture2D P)
        {
            PointTex = P;
        }

        public Point(Texture2D P , Vector2 PV)
        {
            PointTex = P;
            PointVec = PV;
        }

        public void setVec(Vector2 PV)
        {
            PointVec = PV;
        }

        public Vector2 getVec()
        {
            return PointVec;
        }

        public Texture2D getTex()
        {
            return PointTex;
        }

        public void setTex(Texture2D Pp)
        {
            PointTex = Pp;
        }

        public void DrawPoint(SpriteBatch sb)
        {
            sb.Draw(PointTex, PointVec, Color.White);
        }


    }
}
