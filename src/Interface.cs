/*
 * Draws a fixed string in dark red at the top-left corner of a stored rectangle. Only the
 * rectangle's X and Y affect drawing; its full value stays available through getRecNeed and
 * setRecNeed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Archer_Defense
{
    class Interface
    {
        Rectangle RecNeed;
        SpriteFont font;
        string Aussage;


        public Interface(Rectangle RC ,SpriteFont f , string Ag)
        {
            RecNeed = RC;
            font = f;
            Aussage = Ag;
        }

        public Rectangle getRecNeed()
        {
            return RecNeed;
        }

        public void setRecNeed(Rectangle RN)
        {
            RecNeed = RN;
        }

        public void drawInterface(SpriteBatch sb)
        {
            sb.DrawString(font, Aussage, new Vector2(RecNeed.X, RecNeed.Y), Color.DarkRed);

        }


    }

   

}
