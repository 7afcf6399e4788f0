/*
 * Groups four Vector4 material values, a power, eight texture slots and an effect into one struct,
 * which Initialize resets to all-ones values and null references.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
    /// <summary>
    /// Assigning a MaterialSet copies its fields, but the copies still refer to the same textures
    /// and effect.
    /// </summary>
    public struct MaterialSet
    {
        public Vector4 mtlDiffuse;
        public Vector4 mtlAmbient;
        public Vector4 mtlSpecular;
        public Vector4 mtlEmissive;
        public float mtlPower;
        public Texture2D tex0;
        public Texture2D tex1;
        public Texture2D tex2;
        public Texture2D tex3;
        public Texture2D tex4;
        public Texture2D tex5;
        public Texture2D tex6;
        public Texture2D tex7;
        public Effect effect;

        /// <summary>
        /// A default MaterialSet has all-zero vectors and power 0. Initialize instead sets every
        /// component and the power to 1 and clears all texture and effect references.
        /// </summary>
        public void Initialize()
        {
            mtlDiffuse.X = 1f;
            mtlDiffuse.Y = 1f;
            mtlDiffuse.Z = 1f;
            mtlDiffuse.W = 1f;
            mtlAmbient.X = 1f;
            mtlAmbient.Y = 1f;
            mtlAmbient.Z = 1f;
            mtlAmbient.W = 1f;
            mtlSpecular.X = 1f;
            mtlSpecular.Y = 1f;
            mtlSpecular.Z = 1f;
            mtlSpecular.W = 1f;
            mtlEmissive.X = 1f;
            mtlEmissive.Y = 1f;
            mtlEmissive.Z = 1f;
            mtlEmissive.W = 1f;
            mtlPower = 1f;
            tex0 = null;
            tex1 = null;
            tex2 = null;
            tex3 = null;
            tex4 = null;
            tex5 = null;
            tex6 = null;
            tex7 = null;
            effect = null;
        }
    }
}
