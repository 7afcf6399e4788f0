/*
 * Binds the first part of a model's first mesh to the graphics device and draws it with the first
 * pass of the current technique. Calls must go Begin, then DrawModel any number of times, then
 * End, because End closes the pass and effect that Begin opened. The effect field is not assigned
 * in this class and must be set before Begin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
 
namespace TormeBex
{
    public class CustomDrawManager
    {
        protected ModelMesh modelMesh;
        protected ModelMeshPart meshPart;
        protected Effect effect;
        protected EffectPass effectPass;

        // 描画開始
        public virtual void Begin
        (
            GraphicsDeviceManager graphics,
            ContentManager content,
            GameCore gameCore,
            Model model
        )
        {
            // モデルデータのセット
            modelMesh = model.Meshes[0];
            // Only Meshes[0] and MeshParts[0] are used; other meshes or parts of the model are not
            // drawn here.
            meshPart = modelMesh.MeshParts[0];

            // The vertex declaration, index buffer and vertex stream stay bound for every
            // DrawModel until the next Begin binds them again.
            graphics.GraphicsDevice.VertexDeclaration = meshPart.VertexDeclaration;
            graphics.GraphicsDevice.Indices = modelMesh.IndexBuffer;
            graphics.GraphicsDevice.Vertices[0].SetSource(
                modelMesh.VertexBuffer, meshPart.StreamOffset, meshPart.VertexStride);

            effect.Begin();
            effectPass = effect.CurrentTechnique.Passes[0];
            effectPass.Begin();
        }//Begin()

        // 描画終了
        public virtual void End(GraphicsDeviceManager graphics, ContentManager content)
        {
            effectPass.End();
            effect.End();
        }//End()

        public virtual void DrawModel(GraphicsDeviceManager graphics, ContentManager content)
        {
            // CommitChanges sends parameter values changed inside the open pass to the device
            // before the draw.
            effect.CommitChanges();
            graphics.GraphicsDevice.DrawIndexedPrimitives(
                PrimitiveType.TriangleList, meshPart.BaseVertex, 0, 
                meshPart.NumVertices, meshPart.StartIndex, meshPart.PrimitiveCount);
        }//DrawModel()
     }
}
