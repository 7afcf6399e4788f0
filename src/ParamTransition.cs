/*
 * Computes a per-frame value from a base value, advancing its own frame state on each Transition
 * call: Linear adds param to the base while frame counts down to zero, Curve adds a sine swing of
 * amplitude param that repeats over the cycle, and otherwise the base comes back unchanged.
 */
using System;
using Microsoft.Xna.Framework;

namespace TormeBex
{
    //****************************************************************************
    //****************************************************************************
    public class ParamTransition
    {
        //************************************************************************
        //************************************************************************
        public ParamTransitionType      type;
        public int                      frame;
        public int                      cycle;
        public float                    param;

        //************************************************************************
        public float Transition( float paramBase )
        {
            if( type == ParamTransitionType.Linear ) {
                if( frame > 0 ) {
                    // Example: frame 3, param 2, base 10 returns 12 three times and then 10 from
                    // then on.
                    frame--;

                    return param + paramBase;
                }
            } else if( type == ParamTransitionType.Curve ) {
                float rad = 0.0f;

                // Curve cycles through a full sine period every cycle+1 frames, since frame runs
                // from 0 to cycle inclusive, around the base value. A cycle of 0 divides by zero.
                rad = ( float )frame / ( float )cycle * MathHelper.TwoPi; 

                if( frame == cycle ) {
                    frame = 0;
                } else {
                    frame++;
                }

                return ( float )Math.Sin( rad ) * ( param ) + paramBase;
            }

            return paramBase;
        }
    }
}
