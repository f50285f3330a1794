/*
 * Holds a bullet's position, state and direction; a new bullet starts at -1,-1.
 */
namespace _winmob__ToxicBubbles
{
    class Bullet
    {
        public int x,y;
        public int state;
        public int direction;

        public Bullet()
        {
            x = y = -1;
            state = 0;
            direction = 0;
        }
    }
}
