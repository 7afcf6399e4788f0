/*
 * Scrolls a background model along X as an endless loop. Update moves scroll by -speed each frame
 * and shifts it forward by size once it passes -size. Draw renders the same model twice, at scroll
 * and at scroll + size, so one copy always follows right behind the other. The setters supply
 * speed, size and rotate; until they are called all three are zero and nothing scrolls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace TormeBex
{
    /// <summary>
    /// 背景
    /// </summary>
    public class Background
    {
        /// <summary>
        /// With speed no larger than size, scroll stays between -size and 0 after every Update.
        /// </summary>
        private float scroll;            // スクロール移動量
        private float speed;             // スクロール速度
        private float size;              // スクロール移動距離
        private float rotate;            // スクロール回転角度
        private Matrix matrixWorld;      // ワールド行列

        /// <summary>
        /// 更新処理
        /// </summary>
        /// <param name="gameCore">ゲームのコア情報</param>
        public void Update(GameCore gameCore)
        {
            this.scroll -= this.speed;
            // With size 2000 and speed 12, the 167th update takes scroll from -1992 to -2004,
            // which wraps to -4; the copies move from -2004 and -4 to -4 and 1996, so one copy
            // sits at -4 both before and after the wrap.
            if (this.scroll < -this.size)
            {
                this.scroll += this.size;
            }
        }

        /// <summary>
        /// 表示処理
        /// </summary>
        /// <param name="graphics">グラフィック デバイスを管理するクラス</param>
        /// <param name="content">ゲームコンテンツを管理するクラス</param> 
        /// <param name="gameCore">ゲームのコア情報</param>
        public void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            //-----------------------------
            // 背景が画面より先に消えないよう、
            // 同じ背景オブジェクトを2つ並行して動かす

            //　手前側（カメラに近い方）の背景

            // 行列の演算　※XNAのマトリクスの演算は列優先！
            matrixWorld = Matrix.CreateRotationX(MathHelper.ToRadians(this.rotate)) * Matrix.CreateTranslation(this.scroll, 0, 0);

            // エフェクトにマトリックスをセット
            Effect effect = gameCore.effectNormalMap;
            // Both effects get the full set of matrices here because the back copy below only
            // replaces matWorld; view, projection, renderColor and the chosen techniques carry
            // over to it.
            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.CurrentTechnique = effect.Techniques["NormalMap"];
            
            effect = gameCore.effectPhong;
            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.Parameters["renderColor"].SetValue(Vector4.One);
            effect.CurrentTechnique = effect.Techniques["Phong"];

            gameCore.drawManager.DrawModel(graphics, content,
                                            gameCore.modelBackground,
                                            gameCore.materialSetBackground);

            //　奥側（カメラから遠い方）の背景

            // 行列の演算　※XNAのマトリクスの演算は列優先！
            matrixWorld = Matrix.CreateRotationX(MathHelper.ToRadians(this.rotate)) * Matrix.CreateTranslation(this.scroll + this.size, 0, 0);

            // エフェクトにマトリックスをセット
            effect = gameCore.effectNormalMap;
            // Only the world matrix changes for the back copy, which sits exactly size further
            // along X.
            effect.Parameters["matWorld"].SetValue(matrixWorld);
            
            effect = gameCore.effectPhong;
            effect.Parameters["matWorld"].SetValue(matrixWorld);

            // Same model and materials drawn a second time, now with the shifted world matrix.
            gameCore.drawManager.DrawModel(graphics, content,
                                            gameCore.modelBackground,
                                            gameCore.materialSetBackground);
        }

        /// <summary>
        /// スクロール速度を設定する
        /// </summary>
        /// <param name="speed">スクロール速度</param>
        public void SetSpeed(float speed)
        {
            this.speed = speed;
        }

        /// <summary>
        /// スクロール移動距離を設定する
        /// </summary>
        /// <param name="size">スクロール距離</param>
        public void SetSize(float size)
        {
            // Must be non-zero for the wrap to have any effect; with size 0, Update keeps lowering
            // scroll without bound.
            this.size = size;
        }

        /// <summary>
        /// スクロール回転角度を設定する
        /// </summary>
        /// <param name="rotate">スクロール回転角度</param>
        public void SetRotate(float rotate)
        {
            // In degrees; Draw converts it to radians and applies it about the X axis before the
            // scroll translation.
            this.rotate = rotate;
        }
    }
}
