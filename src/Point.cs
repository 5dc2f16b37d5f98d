using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Archer_Defense
{  
    /// <summary>
    /// A marker sprite with a position; the archer keeps three of them for the start, peak and end
    /// of the arc.
    /// </summary>
    class Point
    {
        Texture2D Pointp;
        Vector2 PointVec;

        /// <summary>
        /// Position starts at Vector2.Zero until setVec is called.
        /// </summary>
        public Point(Texture2D P)
        {
            Pointp = P;
        }

        public Point(Texture2D P , Vector2 PV)
        {
            Pointp = P;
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
            return Pointp;
        }

        public void setTex(Texture2D Pp)
        {
            Pointp = Pp;
        }

        public void DrawPoint(SpriteBatch sb)
        {
            sb.Draw(Pointp, PointVec, Color.White);
        }


    }
}
