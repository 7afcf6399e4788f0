/*
 * Angle helpers in whole degrees for movement and facing, plus linear interpolation. GetDirection
 * turns a vector into an angle. DirectionLeap uses GetDirectionDiff to turn a facing angle toward
 * a movement angle by at most 20 degrees per call.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TormeBex
{
	public class GameMath
	{
        public static int GetDirection(float x, float y)
        {
            // The zero vector has no direction, so -1 is returned as a marker.
            if((x == 0)&&(y == 0))
            {
                return -1;
            }
            
            if(x == 0)
            {
                if(y > 0)
                {
                    return 90;
                }
                else
                {
                    return 270;
                }
            }
            else if(y == 0)
            {
                if(x > 0)
                {
                    return 0;
                }
                else
                {
                    return 180;
                }
            }

            // Atan2 gives -180 to 180, so vectors below the x axis come out negative, and the int
            // cast truncates toward zero: (1, -1) gives -45 and (2, 1) gives 26.
            return (int)MathHelper.ToDegrees((float)Math.Atan2(y, x));
        }

        /// <summary>
        /// drawDirection must already be in 0..359 for the arc comparison to hold; only
        /// moveDirection is normalized here.
        /// </summary>
        public static void DirectionLeap(ref int moveDirection, ref int drawDirection)
        {
            while (moveDirection < 0)
            {
                moveDirection += 360;
            }

            while (moveDirection >= 360)
            {
                moveDirection -= 360;
            }

            int diff1, diff2, diff;
            GetDirectionDiff(moveDirection, drawDirection, out diff1, out diff2, out diff);

            // Example: move 300 and draw 10 give a1 290 and a2 70, so draw steps down by 20 to
            // -10, which wraps to 350. With move 350 and draw 10 the gap is exactly 20, so draw
            // snaps to 350.
            if (diff > 20)
            {
                if (diff1 < diff2)
                {
                    drawDirection += 20;
                    while (drawDirection >= 360)
                    {
                        drawDirection -= 360;
                    }
                }
                else
                {
                    drawDirection -= 20;
                    while (drawDirection < 0)
                    {
                        drawDirection += 360;
                    }
                }
            }
            else
            {
                drawDirection = moveDirection;
            }
        }

        /// <summary>
        /// a1 is the distance going up from drawDirection to moveDirection, a2 the distance going
        /// down, and diff the shorter of the two. On a 180 tie a1 is not smaller, so DirectionLeap
        /// turns downward.
        /// </summary>
        private static void GetDirectionDiff(int moveDirection, int drawDirection, out int a1, out int a2, out int diff)
        {
            if (moveDirection > drawDirection)
            {
                a1 = moveDirection - drawDirection;
                a2 = 360 - a1;
            }
            else if (moveDirection < drawDirection)
            {
                a2 = drawDirection - moveDirection;
                a1 = 360 - a2;
            }
            else
            {
                a1 = a2 = 0;
            }

            if(a1 < a2)
            {
                diff = a1;
            }
            else
            {
                diff = a2;
            }
        }
        
        

        /// <summary>
        /// 線形補間
        /// </summary>
        /// <param name="from">初期値</param>
        /// <param name="to">最終値</param>
        /// <param name="t">割合(0～1)</param>
        /// <returns>補間された値</returns>
        public static float Leap(float from, float to, float t)
        {
            // t is not clamped, so values outside 0..1 extrapolate. From 2 to 6 at t 0.5 gives 4.
            return ((to - from) * t) + from;
        }
	}
}
