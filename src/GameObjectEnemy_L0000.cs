/*
 * Drives a large enemy. After a spawn delay it fades in, glides in along X from 470 to 160 over
 * 120 frames, then hovers at X 160, swaying ±50 on Z. While active it keeps running the
 * "enemy_ID0002" attack at the player. Move advances this state each frame and Draw renders it
 * with the Phong effect at the current alpha. CollisionCheck and Collision take hits against 512
 * life; the fatal hit plays effects, shakes the pad and camera, returns the object to its cache
 * and awards score. Initialize resets all per-life state for reuse.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics.PackedVector;

namespace TormeBex
{
    public class GameObjectEnemy_L0000 : GameObjectBase
    {
        /// <summary>
        /// Opacity from 0 to 1, written by Move and read by Draw; exactly 0 means drawing is
        /// skipped.
        /// </summary>
        float drawAlpha;
        /// <summary>
        /// Frames left before the enemy acts; the last 60 of them are the fade-in.
        /// </summary>
        int wait;
        /// <summary>
        /// Step 0 is the glide and step 1 the hover; nothing moves step past 1.
        /// </summary>
        int step;
        /// <summary>
        /// Length in frames of the current motion phase: 120 for the glide, 300 for each sway
        /// cycle.
        /// </summary>
        int frame;
        int frameCnt;
        /// <summary>
        /// Executor for the current attack run; null means a new one is fetched on the next active
        /// frame.
        /// </summary>
        AttackExecutor attack;

        Vector3 attackScale = new Vector3(16.0f, 8.0f, 8.0f);
        Vector4 renderColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
        Vector3 positionFrom = new Vector3(0.0f, 0.0f, 0.0f);
        Vector3 positionTo = new Vector3(0.0f, 0.0f, 0.0f);

        public GameObjectEnemy_L0000() : base() { }

        // 初期化
        public void Initialize(GameCore gameCore, int wait)
        {
            position.X = 0.0f;
            position.Y = 0.0f;
            position.Z = 0.0f;

            rotation.X = 0.0f;
            rotation.Y = 270.0f;
            rotation.Z = 0.0f;

            scale.X = 1.0f;
            scale.Y = 1.0f;
            scale.Z = 1.0f;

            life = 512;

            drawAlpha = 0.0f;
            this.wait = wait;

            step = 0;
            frame = 120;
            frameCnt = 0;
            attack = null;

            // Start and end points of the entry glide; only X differs, so Z stays 0.
            positionFrom = new Vector3(470.0f, 0.0f, 0.0f);
            positionTo = new Vector3(160.0f, 0.0f, 0.0f);

            // With param 0 the position is set to the glide start before the first Move.
            position.X = GameMath.Leap(positionFrom.X, positionTo.X, 0.0f);
            position.Z = GameMath.Leap(positionFrom.Z, positionTo.Z, 0.0f);

            CalculateMatrix(gameCore);
        }// Initialize()

        // 移動
        public override bool Move(GameCore gameCore)
        {
            // The countdown runs first, so an Initialize with wait 0 or 1 acts on the very first
            // Move.
            if (0 < wait) wait--;

            // With more than 60 frames left the enemy is invisible and does nothing.
            if (60 < wait)
            {
                drawAlpha = 0.0f;
                return false;
            }

            // The fade runs over the last 60 frames: wait 30 gives alpha 1 - 30/60 = 0.5.
            if (0 != wait) drawAlpha = 1.0f - (float)wait / 60.0f;
            else drawAlpha = 1.0f;

            if (wait == 0)
            {
                // 移動
                float param = (float)frameCnt / (float)frame;
                // param = frameCnt / frame runs from 0 to 1 inclusive. frameCnt reaches 120 on the
                // last glide frame, so the end point is written before the switch to step 1.
                if (step == 0)
                {
                    position.X = GameMath.Leap(positionFrom.X, positionTo.X, param);
                    position.Z = GameMath.Leap(positionFrom.Z, positionTo.Z, param);

                    if (frameCnt == frame)
                    {
                        frameCnt = 0;
                        frame = 300;
                        step++;
                    }
                    else frameCnt++;
                }
                else if (step == 1)
                {
                    // The sway phase never advances step; it just restarts its cycle. Because
                    // frameCnt runs 0..300 inclusive, one cycle lasts 301 frames.
                    if (frameCnt == frame)
                    {
                        frameCnt = 0;
                        frame = 300;
                    }
                    else frameCnt++;

                    // X stays pinned at the glide's end point. Z = sin(param * 360) * 50; for
                    // example, frameCnt 75 of 300 gives param 0.25, sin 90 = 1, so Z = 50.
                    position.X = 160.0f;
                    position.Z =
                        (float)System.Math.Sin(MathHelper.ToRadians(param * 360.0f)) * 50.0f;
                }

                // 攻撃
                if (attack == null)
                {
                    // Fetching and running happen on separate frames, so a run starts the frame
                    // after its executor is fetched.
                    attack = gameCore.gameObjectSet.attackLibrary.GetAttackExecutor(gameCore, "enemy_ID0002");
                }
                else
                {
                    bool ret =
                    attack.Process
                    (
                        gameCore,
                        gameCore.gameObjectSet.listReserveEnemyAttack,
                        attackScale,
                        0.0f,
                        this,
                        gameCore.gameObjectSet.gameObjectPlayer,
                        AttackCollisionType.EnemyToPlayer
                    );
                    // When Process returns true the run is over. Clearing attack makes the next
                    // frame fetch a fresh executor, so the pattern loops with a one-frame gap.
                    if (ret) attack = null;
                }
            }

            // Move always returns false here; this enemy never ends itself from Move.
            return false;
        }// Move()

        // 描画
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            // Alpha is exactly 0 before the fade starts, so nothing is drawn then.
            if (drawAlpha == 0.0f) return;

            // The matrix is rebuilt on each draw so it matches the position Move last wrote.
            CalculateMatrix(gameCore);
            Effect effect = gameCore.effectPhong;
            // Alpha goes into the colour's W component, which is passed to the shader as
            // renderColor.
            renderColor.W = drawAlpha;

            // データの更新
            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            effect.Parameters["renderColor"].SetValue(renderColor);

            // 描画
            effect.CurrentTechnique = effect.Techniques["Phong"];
            gameCore.drawManager.DrawModel(graphics, content, gameCore.modelEnemy10, gameCore.materialSetEnemy10);
        }//Draw()

        public override bool CollisionCheck(
            GameCore gameCore, GameObjectBase gameObject)
        {
            // No hits are taken while wait > 0, even during the visible fade-in.
            if (wait > 0) return false;

            float distance =
                gameCore.gameObjectSet.gameObjectManager.Distance(this, gameObject);

            // The threshold is written as 32 * 32 = 1024, using the same 32 as the collision
            // region box.
            if (distance <= 32.0f * 32.0f) return true;
            else return false;
        }//CollisionCheck()

        public override bool Collision(
            GameCore gameCore, GameObjectBase gameObject)
        {
            int attackPower;
            // Attack objects deal their own power; any other object counts as power 1.
            if (gameObject is GameObjectAttack)
                attackPower = ((GameObjectAttack)gameObject).GetPower();
            else attackPower = 1;

            life -= attackPower;
            // Example: life 512 hit with power 10 leaves 502, a non-fatal hit worth 10 score.
            if (0 < life)
            {
                gameCore.audioManager.RequestPlay("se_hit");
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 10);
                
                return false;
            }
            else
            {
                // Fatal hit: life at or below 0 leads to sound, an explosion effect, pad and
                // camera shake, a return to the cache and a 20000-point score event. Only this
                // branch returns true.
                gameCore.audioManager.RequestPlay("se_enemy_destroy_3");
                gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0004(
                    gameCore, position, gameCore.textureVolumeRenderingFlameR);

                gameCore.inputManager.Vibration(0.25f, 0.25f, 60);
                gameCore.taskShooting.cameraManager.Vibration(120, 50.0f);

                // キャッシュ登録
                gameCore.gameObjectSet.gameObjectCacheEnemy_L0000.Cache(this);

                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Score, 20000);

                return true;
            }
        }//Collision()

        public override void GetCollisionRegion(out int startX, out int startY, out int endX, out int endY)
        {
            // 64x64 region centred on X/Z, matching the hit radius.
            GetCollisionRegion(position.X - 32, position.Z - 32, out startX, out startY);
            GetCollisionRegion(position.X + 32, position.Z + 32, out endX, out endY);
        }//GetCollisionRegion

        private void CalculateMatrix(GameCore gameCore)
        {
            // Draw calls this before writing matWorld, so the world matrix always comes from the
            // object manager's current Transform of this object.
            matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);
        }//CalculateMatrix
    }//GameObjectEnemy_L0000
}//TormeBex
