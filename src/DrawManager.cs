/*
 * Turns rectangles given in screen pixels into clip-space quads and draws them with whatever
 * effect the caller passes; it also draws models part by part, either with one effect or with a
 * material per part. Every 2D path follows the same order: SetQuad writes six vertices per quad
 * into the shared vertices array, the texture (if any) goes into the effect's tex0_Tex parameter,
 * then DrawQuads binds the vertex declaration and draws inside each pass. The array is scratch
 * space shared by all calls, so its contents only hold until the next draw. DrawMeshPart and
 * DrawQuads each rebind the device state they need, so 2D and model drawing can be mixed in any
 * order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TormeBex
{
    /// <summary>
    /// Draws 2D sprites, text, fades, rectangles and gauges in screen pixels (1280 x 720), and
    /// models with the effects their callers have already set up.
    /// </summary>
    public class DrawManager
    {
        // 画面サイズ
        private const float screenWidth = 1280.0f;
        private const float screenHeight = 720.0f;

        // 2D描画用
        private VertexDeclaration vertexDeclaration;
        /// <summary>
        /// Six vertices (two triangles) per quad; one quad fits as built, and only the ASCII
        /// DrawText enlarges it, never shrinking it afterwards.
        /// </summary>
        private VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[6];

        // コンストラクタ
        public DrawManager(GraphicsDeviceManager graphics)
        {
            // Built once with the same layout as the vertices array; DrawQuads binds it before
            // every 2D draw.
            vertexDeclaration = new VertexDeclaration(graphics.GraphicsDevice, VertexPositionColorTexture.VertexElements);
        }

        // スプライト描画
        public void DrawSprite2D(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D texture,
            int dx, int dy, int dw, int dh, int sx, int sy, int sw, int sh, Color color, SpriteAttribute spriteAttribute)
        {
            // Texel rectangle to 0..1 texture coordinates, e.g. sx = 64 and sw = 32 on a 256-wide
            // texture give u0 = 0.25 and u1 = 0.375.
            float u0 = (float)sx / texture.Width;
            float v0 = (float)sy / texture.Height;
            float u1 = (float)(sx + sw) / texture.Width;
            float v1 = (float)(sy + sh) / texture.Height;

            // 反転
            if (spriteAttribute == SpriteAttribute.HorizontalReverse || spriteAttribute == SpriteAttribute.AllReverse)
            {
                // Swapping the coordinates mirrors the image; AllReverse passes both checks and so
                // flips on both axes.
                float u = u0; u0 = u1; u1 = u;
            }
            if (spriteAttribute == SpriteAttribute.VerticalReverse || spriteAttribute == SpriteAttribute.AllReverse)
            {
                float v = v0; v0 = v1; v1 = v;
            }

            // A single sprite always overwrites quad 0.
            SetQuad(0, dx, dy, dw, dh, u0, v0, u1, v1, color, color);
            effect.Parameters["tex0_Tex"].SetValue(texture);
            DrawQuads(graphics, effect, 1);
        }//DrawSprite2D()

        // テキスト描画 (16 x 16 文字のASCIIフォント)
        public void DrawText(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D texture,
            int x, int y, int w, int h, int spacing, Color upper, Color lower, string text)
        {
            // An empty string returns before touching the effect, so tex0_Tex keeps its earlier
            // texture.
            if (text.Length == 0) return;
            // Each character needs its own quad in one batch, e.g. 5 characters need 30 vertices.
            if (vertices.Length < text.Length * 6)
            {
                vertices = new VertexPositionColorTexture[text.Length * 6];
            }

            // 文字コードで16 x 16のセルを選ぶ
            float cu = 1.0f / 16.0f;
            float cv = 1.0f / 16.0f;
            for (int i = 0; i < text.Length; i++)
            {
                // Only the low byte of the character selects a cell, so codes above 255 wrap; code
                // 65 gives column 1, row 4, so u = 0.0625 and v = 0.25.
                int code = text[i] & 0xff;
                float u = (code % 16) * cu;
                float v = (code / 16) * cv;
                // Characters advance by w + spacing, e.g. w = 16 and spacing = 2 put the third
                // character at x + 36; upper and lower tint the top and bottom edges.
                SetQuad(i, x + i * (w + spacing), y, w, h, u, v, u + cu, v + cv, upper, lower);
            }
            effect.Parameters["tex0_Tex"].SetValue(texture);
            // The whole string goes to the device in one draw call.
            DrawQuads(graphics, effect, text.Length);
        }//DrawText()

        // テキスト描画 (フォント辞書)
        public void DrawText(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Texture2D[] textures, FontDictionary fontDictionary,
            int x, int y, int w, int h, int spacing, Color upper, Color lower, string text)
        {
            // Characters here may sit on different textures, so each is drawn in its own call
            // reusing quad 0, and the vertices array never needs to grow.
            FontDictionaryData data;
            for (int i = 0; i < text.Length; i++)
            {
                fontDictionary.GetFontDictionaryData(text[i].ToString(), out data);
                // 辞書にない文字は描かずに送る
                if (data.textureID == -1) continue;

                // textureID indexes the textures array, and textureU/textureV are the cell's
                // top-left corner in texels.
                Texture2D texture = textures[data.textureID];
                float u0 = (float)data.textureU / texture.Width;
                float v0 = (float)data.textureV / texture.Height;
                // Every cell is a fixed 32 x 32 texels, e.g. textureU = 64 on a 512-wide texture
                // gives u0 = 0.125 and u1 = 0.1875.
                float u1 = (float)(data.textureU + 32) / texture.Width;
                float v1 = (float)(data.textureV + 32) / texture.Height;
                SetQuad(0, x + i * (w + spacing), y, w, h, u0, v0, u1, v1, upper, lower);
                effect.Parameters["tex0_Tex"].SetValue(texture);
                DrawQuads(graphics, effect, 1);
            }
        }//DrawText()

        // フェード描画 (画面全体)
        public void DrawFade(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Color color)
        {
            // Covers the whole screen, which SetQuad maps to -1..1 on both axes.
            DrawRect(graphics, content, effect, 0, 0, (int)screenWidth, (int)screenHeight, color, color);
        }//DrawFade()

        // 矩形描画
        public void DrawRect(GraphicsDeviceManager graphics, ContentManager content, Effect effect,
            int x, int y, int w, int h, Color upper, Color lower)
        {
            // DrawRect sets no texture, so the effect keeps whatever tex0_Tex it was last given,
            // sampled over the full 0..1 range.
            SetQuad(0, x, y, w, h, 0, 0, 1, 1, upper, lower);
            DrawQuads(graphics, effect, 1);
        }//DrawRect()

        // ゲージ描画
        public void DrawGauge(GraphicsDeviceManager graphics, ContentManager content, Effect effect,
            int x, int y, int w, int h, float rate, Color gaugeUpper, Color gaugeLower, Color backUpper, Color backLower, GaugeAttribute gaugeAttribute)
        {
            // 背景
            DrawRect(graphics, content, effect, x, y, w, h, backUpper, backLower);

            // 充填していない間はNaNが来るので空のゲージ
            if (float.IsNaN(rate) || rate <= 0.0f) return;
            // Rates above 1 are clamped, so 1.5 draws a full bar.
            if (rate > 1.0f) rate = 1.0f;

            // The width is truncated, e.g. w = 200 and rate 0.333 give gw = 66.
            int gw = (int)(w * rate);
            if (gaugeAttribute == GaugeAttribute.Right)
            {
                // A Right gauge fills toward the right edge: x = 100, w = 200, gw = 66 start the
                // fill at 234; any other attribute fills from x.
                x += w - gw;
            }
            DrawRect(graphics, content, effect, x, y, gw, h, gaugeUpper, gaugeLower);
        }//DrawGauge()

        // モデル描画 (マテリアル)
        public void DrawModel(GraphicsDeviceManager graphics, ContentManager content, Model model, MaterialSet[] materialSet)
        {
            // k counts parts across all meshes, so materialSet needs one entry per mesh part in
            // the model's mesh-then-part order; a shorter array throws IndexOutOfRangeException.
            int k = 0;
            foreach (ModelMesh modelMesh in model.Meshes)
            {
                foreach (ModelMeshPart meshPart in modelMesh.MeshParts)
                {
                    // Each part uses its own material's effect, and all eight texture slots are
                    // written for every part so no texture carries over from the previous part.
                    Effect effect = materialSet[k].effect;
                    effect.Parameters["mtlDiffuse"].SetValue(materialSet[k].mtlDiffuse);
                    effect.Parameters["mtlAmbient"].SetValue(materialSet[k].mtlAmbient);
                    effect.Parameters["mtlSpecular"].SetValue(materialSet[k].mtlSpecular);
                    effect.Parameters["mtlEmissive"].SetValue(materialSet[k].mtlEmissive);
                    effect.Parameters["mtlPower"].SetValue(materialSet[k].mtlPower);
                    effect.Parameters["tex0_Tex"].SetValue(materialSet[k].tex0);
                    effect.Parameters["tex1_Tex"].SetValue(materialSet[k].tex1);
                    effect.Parameters["tex2_Tex"].SetValue(materialSet[k].tex2);
                    effect.Parameters["tex3_Tex"].SetValue(materialSet[k].tex3);
                    effect.Parameters["tex4_Tex"].SetValue(materialSet[k].tex4);
                    effect.Parameters["tex5_Tex"].SetValue(materialSet[k].tex5);
                    effect.Parameters["tex6_Tex"].SetValue(materialSet[k].tex6);
                    effect.Parameters["tex7_Tex"].SetValue(materialSet[k].tex7);
                    DrawMeshPart(graphics, effect, modelMesh, meshPart);
                    k++;
                }
            }
        }//DrawModel()

        // モデル描画 (エフェクト指定)
        public void DrawModel(GraphicsDeviceManager graphics, ContentManager content, Effect effect, Model model)
        {
            // This overload sets no parameters; the values the caller put in the effect apply to
            // every part.
            foreach (ModelMesh modelMesh in model.Meshes)
            {
                foreach (ModelMeshPart meshPart in modelMesh.MeshParts)
                {
                    DrawMeshPart(graphics, effect, modelMesh, meshPart);
                }
            }
        }//DrawModel()

        // メッシュパーツ描画
        private void DrawMeshPart(GraphicsDeviceManager graphics, Effect effect, ModelMesh modelMesh, ModelMeshPart meshPart)
        {
            GraphicsDevice device = graphics.GraphicsDevice;
            // This replaces the 2D vertex declaration on the device, which is why DrawQuads
            // rebinds its own.
            device.VertexDeclaration = meshPart.VertexDeclaration;
            device.Indices = modelMesh.IndexBuffer;
            device.Vertices[0].SetSource(modelMesh.VertexBuffer, meshPart.StreamOffset, meshPart.VertexStride);

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                // BaseVertex is added to each index read from StartIndex, and the part's vertices
                // are the NumVertices starting at 0.
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, meshPart.BaseVertex, 0,
                    meshPart.NumVertices, meshPart.StartIndex, meshPart.PrimitiveCount);
                pass.End();
            }
            effect.End();
        }//DrawMeshPart()

        // 矩形の頂点 (スクリーン座標からクリップ座標へ)
        private void SetQuad(int index, float x, float y, float w, float h,
            float u0, float v0, float u1, float v1, Color upper, Color lower)
        {
            // Pixels to clip space with y flipped: x = 640 gives 0, x = 0 gives -1, y = 0 gives
            // top = 1 and y = 720 gives -1.
            float left = x / screenWidth * 2.0f - 1.0f;
            float right = (x + w) / screenWidth * 2.0f - 1.0f;
            float top = 1.0f - y / screenHeight * 2.0f;
            float bottom = 1.0f - (y + h) / screenHeight * 2.0f;

            // Triangles are (top-left, top-right, bottom-left) and (top-right, bottom-right,
            // bottom-left); top vertices take upper and bottom ones lower, giving a vertical
            // gradient.
            int i = index * 6;
            vertices[i + 0] = new VertexPositionColorTexture(new Vector3(left, top, 0), upper, new Vector2(u0, v0));
            vertices[i + 1] = new VertexPositionColorTexture(new Vector3(right, top, 0), upper, new Vector2(u1, v0));
            vertices[i + 2] = new VertexPositionColorTexture(new Vector3(left, bottom, 0), lower, new Vector2(u0, v1));
            vertices[i + 3] = new VertexPositionColorTexture(new Vector3(right, top, 0), upper, new Vector2(u1, v0));
            vertices[i + 4] = new VertexPositionColorTexture(new Vector3(right, bottom, 0), lower, new Vector2(u1, v1));
            vertices[i + 5] = new VertexPositionColorTexture(new Vector3(left, bottom, 0), lower, new Vector2(u0, v1));
        }//SetQuad()

        // 矩形の描画
        private void DrawQuads(GraphicsDeviceManager graphics, Effect effect, int count)
        {
            GraphicsDevice device = graphics.GraphicsDevice;
            // Needed on every call because DrawMeshPart leaves the mesh's declaration bound.
            device.VertexDeclaration = vertexDeclaration;

            effect.Begin();
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                // Two triangles per quad, read from the start of vertices, so count must not
                // exceed vertices.Length / 6.
                device.DrawUserPrimitives(PrimitiveType.TriangleList, vertices, 0, count * 2);
                pass.End();
            }
            effect.End();
        }//DrawQuads()
    }
}
