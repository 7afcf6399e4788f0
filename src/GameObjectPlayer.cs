/*
 * Runs the player ship each frame. It reads the left stick, or the direction buttons when the
 * stick is centred, then moves and clamps the ship, banks it and tilts the background. It also
 * starts and steps attack executors, and reports shooting, charge and speed state to the stage
 * manager as events. A hit with no shield active puts the ship into a defeated state, in which
 * Move only counts recovery frames; at 600 it revives with a 60-frame shield. IsDefeat reports
 * true in both states, and Draw skips the model while defeated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Diagnostics;
using XNAInput = Microsoft.Xna.Framework.Input;

namespace TormeBex
{
    /// <summary>
    /// プレイヤーゲームオブジェクトクラスです。
    /// </summary>
    public class GameObjectPlayer : GameObjectBase
    {
        /// <summary>
        /// 攻撃の大きさです。
        /// </summary>
        private Vector3[] attackScale = new Vector3[2];
        /// <summary>
        /// 攻撃実行クラスです。
        /// </summary>
        private AttackExecutor attack;
        /// <summary>
        /// 攻撃の種類です。
        /// </summary>
        private int attackType;
        /// <summary>
        /// 移動速度です。0:Normal 1:Slow
        /// </summary>
        private int speedLevel;
        /// <summary>
        /// 撃破状態です。
        /// </summary>
        private bool defeat;
        /// <summary>
        /// 回復カウントです。
        /// </summary>
        private int recovery;
        /// <summary>
        /// シールドカウントです。
        /// </summary>
        private int shield;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public GameObjectPlayer()
        {
            // The start state is set once here, since Initialize leaves everything unchanged.
            position.X = 0.0f;
            position.Y = 0.0f;
            position.Z = 0.0f;
            rotation.X = 0.0f;
            rotation.Y = 90.0f;
            rotation.Z = 0.0f;
            scale.X = 1.25f;
            scale.Y = 1.25f;
            scale.Z = 1.25f;
            // Index 0 goes with the executor started by A or X, and index 1 with the one started
            // by B or Y.
            attackScale[0] = new Vector3(32.0f, 12.0f, 12.0f);
            attackScale[1] = new Vector3(32.0f, 24.0f, 12.0f);
            speedLevel = 0;
            defeat = false;
            recovery = 0;
            shield = 0;
        }

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        public void Initialize(GameCore gameCore)
        {
        }

        /// <summary>
        /// 移動処理を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        public override bool Move(GameCore gameCore)
        {
            // 回復処理を行います。
            gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Recovery, recovery);

            // 撃破状態は変更できません。
            if (defeat == true)
            {
                // While defeated, Move does nothing else. recovery counts frames and is also the
                // value sent with the Recovery event above.
                recovery++;

                // After 600 frames the ship returns with a 60-frame shield. recovery goes back to
                // 0, so the Recovery event carries 0 until the next defeat.
                if (recovery == 600)
                {
                    defeat = false;
                    recovery = 0;
                    shield = 60;
                }

                return false;
            }

            if (shield > 0)
            {
                // The shield counts down only on live frames, and Collision ignores hits while it
                // is above 0.
                shield--;
            }

            // 入力の参照を取得します。
            InputManager input = gameCore.inputManager;

            float movePositionX = 0.0f, movePositionZ = 0.0f;
            float moveSpeed = 0.0f;

            // 移動速度を決めます。
            moveSpeed = speedLevel == 0 ? 8.0f : 4.0f;

            // ゲームパッドの入力を取得します。
            movePositionX += XNAInput.GamePad.GetState(gameCore.currentPlayerIndex).ThumbSticks.Left.X * moveSpeed;
            // Stick Y is subtracted so that pushing up moves toward negative Z, the same direction
            // as the Up button.
            movePositionZ -= XNAInput.GamePad.GetState(gameCore.currentPlayerIndex).ThumbSticks.Left.Y * moveSpeed;

            // Buttons are read only when the stick gives exactly zero on both axes, so stick and
            // button input are never added together.
            if (movePositionX == 0.0f && movePositionZ == 0.0f)
            {
                // キーボードの入力を取得します。
                if (input.GetStatePressed(InputButton.Up) == true)
                {
                    movePositionZ -= moveSpeed;
                }
                if (input.GetStatePressed(InputButton.Down) == true)
                {
                    movePositionZ += moveSpeed;
                }
                if (input.GetStatePressed(InputButton.Left) == true)
                {
                    movePositionX -= moveSpeed;
                }
                if (input.GetStatePressed(InputButton.Right) == true)
                {
                    movePositionX += moveSpeed;
                }
            }

            // 位置に反映します。
            position.X += movePositionX;
            position.Z += movePositionZ;

            // 画面内に収まるように制限します。
            if (position.X < -256.0f)
            {
                // The ship is clamped to X -256..256 and Z -116..116 after moving. Diagonal input
                // is not normalized, so a button diagonal moves the full speed on each axis.
                position.X = -256.0f;
            }
            if (position.X > 256.0f)
            {
                position.X = 256.0f;
            }
            if (position.Z < -116.0f)
            {
                position.Z = -116.0f;
            }
            if (position.Z > 116.0f)
            {
                position.Z = 116.0f;
            }

            // 回転させます。
            if (movePositionZ == 0)
            {
                // With no Z movement, the bank angle returns toward 0 by 2 degrees a frame. It
                // only changes in steps of 2 and is clamped at ±30, so it lands exactly on 0.
                if (rotation.X > 0.0f)
                {
                    rotation.X -= 2.0f;
                }
                else if (rotation.X < 0.0f)
                {
                    rotation.X += 2.0f;
                }
                else
                {
                    rotation.X = 0.0f;
                }
            }
            else if (movePositionZ > 0.0f)
            {
                // Moving toward +Z banks the ship up to +30 degrees, 15 frames from level.
                rotation.X += 2.0f;

                if (rotation.X > 30.0f)
                {
                    rotation.X = 30.0f;
                }
            }
            else
            {
                rotation.X -= 2.0f;

                if (rotation.X < -30.0f)
                {
                    rotation.X = -30.0f;
                }
            }

            // Z divided by its ±116 limit gives -1 to 1, so the background turns up to ±15
            // degrees; for example, Z = 58 gives 7.5.
            float profile = (position.Z / 116.0f);

            gameCore.gameObjectSet.background.SetRotate(profile * 15.0f);

            // 攻撃を実行します。
            if (attack == null)
            {
                // Only one executor runs at a time. A new one can start only after the previous
                // one has reported completion and been cleared.
                if (input.GetStateDown(InputButton.A) == true || input.GetStatePressed(InputButton.X) == true)
                {
                    gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Shoot, 0);
                    attack = gameCore.gameObjectSet.attackLibrary.GetAttackExecutor(gameCore, "player_ID0000");
                    // attackType 0 selects attackScale[0] for this executor.
                    attackType = 0;
                }
                else if (input.GetStateDown(InputButton.B) == true || input.GetStatePressed(InputButton.Y) == true)
                {
                    gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Shoot, 0);
                    attack = gameCore.gameObjectSet.attackLibrary.GetAttackExecutor(gameCore, "player_ID0001");
                    attackType = 1;
                }
            }
            else
            {
                // 攻撃の実行を行います。
                bool result = attack.Process(gameCore, gameCore.gameObjectSet.listReservePlayerAttack, attackScale[attackType], 0.0f, this, null, AttackCollisionType.PlayerToEnemy);
                // When the executor reports that it has finished, clearing it lets the next frame
                // start a new attack; a hit in Collision also clears it.
                if (result == true)
                {
                    attack = null; 
                }
            }
            
            // 衝撃波を実行します。
            if (input.GetStatePressed(InputButton.A) == true || input.GetStatePressed(InputButton.B) == true)
            {
                // A or B held sends Charge. This is checked first, so holding A together with X
                // still charges.
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Charge, 0);
            }
            else if (input.GetStatePressed(InputButton.X) == true || input.GetStatePressed(InputButton.Y) == true)
            {
                // X or Y without A or B sends ChargeReset; with no attack button held,
                // ChargeRelease is sent.
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.ChargeReset, 0);
            }
            else
            {
                gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.ChargeRelease, 0);
            }
            

            // 移動速度を変更します。
            if (input.GetStateDown(InputButton.LeftShoulder) == true)
            {
                // XOR toggles speedLevel between 0 (speed 8) and 1 (speed 4).
                speedLevel ^= 1;

                gameCore.audioManager.RequestPlay("se_speed");
                gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0009(gameCore, position);
            }

            // The current speed level is sent on every live frame, not only when it changes.
            gameCore.gameObjectSet.stageManager.OnEvent(gameCore, StageEvent.Speed, speedLevel);

            return false;
        }

        /// <summary>
        /// 描画処理を行います。
        /// </summary>
        /// <param name="graphics">グラフィックデバイスマネージャーを参照します。</param>
        /// <param name="content">コンテンツマネージャーを参照します。</param>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        public override void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore)
        {
            // 撃破状態時は描画を送りません。
            if (defeat == true)
            {
                // Nothing is drawn during defeat; during the shield, the model is drawn normally.
                return;
            }

            // ワールド変換行列を取得します。
            matrixWorld = gameCore.gameObjectSet.gameObjectManager.Transform(this);

            // シェーダーへのパラメーター送信
            Effect effect = gameCore.effectPhong;
            effect.Parameters["matWorld"].SetValue(matrixWorld);
            effect.Parameters["matView"].SetValue(gameCore.matrixView);
            effect.Parameters["matProjection"].SetValue(gameCore.matrixProjection);
            // Vector4.One draws the ship fully opaque.
            effect.Parameters["renderColor"].SetValue(Vector4.One);
            effect.CurrentTechnique = effect.Techniques["Phong"];

            // 3Dモデルの描画
            gameCore.drawManager.DrawModel(graphics, content, gameCore.modelGnType04, gameCore.materialSetGnType04);
        }

        /// <summary>
        /// 衝突判定を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        /// <param name="gameObject">衝突対象のゲームオブジェクトへの参照です。</param>
        public override bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject)
        {
            // 距離による判定を行います。
            float distance = gameCore.gameObjectSet.gameObjectManager.Distance(this, gameObject);
            // The threshold 8 * 8 = 64 is the square of an 8-unit hit size. There is no shield or
            // defeat test here; the shield is checked in Collision.
            if (distance <= 8.0f * 8.0f)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 衝突処理を行います。
        /// </summary>
        /// <param name="gameCore">ゲームコアを参照します。</param>
        /// <param name="gameObject">衝突対象のゲームオブジェクトへの参照です。</param>
        public override bool Collision(GameCore gameCore, GameObjectBase gameObject)
        {
            // シールド発動時は衝突処理を送りません。
            if (shield > 0)
            {
                // Hits are ignored while the shield is active.
                return false;
            }

            // 攻撃中の場合は終了させます。
            attack = null;

            // 撃破状態にします。
            defeat = true;

            // 回復カウントを初期化します。
            recovery = 0;

            // SEの再生を行います。
            gameCore.audioManager.RequestPlay("se_defeat");

            // 撃破エフェクトを発生させます。
            gameCore.gameObjectSet.effectLibrary.PublishEffect_ID0002(gameCore, position, gameCore.textureVolumeRenderingFlameR);

            // Collision returns false on both of its paths, including this one where the player is
            // defeated.
            return false;
        }

        /// <summary>
        /// 撃破状態です。
        /// </summary>
        public bool IsDefeat()
        {
            if (shield > 0)
            {
                // IsDefeat is true both while defeated and during the 60-frame shield after
                // revival.
                return true;
            }

            return defeat;
        }
    }
}
