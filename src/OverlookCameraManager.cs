/*
 * An orbit camera that circles a look-at point and can ease its distance and shake. Update runs
 * once per frame. It advances any distance move, applies player one's right thumbstick to yaw and
 * pitch, rebuilds the eye position around lookat, and steps the shake offset. It then hands the
 * eye position to effectManager as "fvEyePosition". CreateMatrix and Transform only read the state
 * Update leaves behind. Changes from SetLookAt therefore show in the eye position only after the
 * next Update.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace TormeBex
{
    /// <summary>
    /// 見下ろし視点カメラのカメラ演出クラスです。
    /// </summary>
    public class OverlookCameraManager
    {
        Vector3 position = new Vector3( 0.0f, 0.0f, 0.0f );
        Vector3 lookat = new Vector3( 0.0f, 0.0f, 0.0f );
        float positionYaw;
        /// <summary>
        /// Pitch starts at 30 and Update keeps it within 20 to 80. The distance of 500 holds until
        /// SetPositionDistance or a move replaces it.
        /// </summary>
        float positionPitch = 30.0f;
        float positionDistance = 500.0f;

        bool positionDistanceMove;
        int positionDistanceFrame;
        int positionDistanceFrameCnt;
        float positionDistanceFrom;
        float positionDistanceTo;

        bool vibration;
        int vibrationFrame;
        int vibrationFrameCnt;
        float vibrationPower;
        Vector3 vibrationOffset = new Vector3( 0.0f, 0.0f, 0.0f );
        Vector3 vibrationOffsetFrom = new Vector3( 0.0f, 0.0f, 0.0f );
        Vector3 vibrationOffsetTo = new Vector3( 0.0f, 0.0f, 0.0f );

        EffectManager effectManager = new EffectManager();



        /// <summary>
        /// カメラの更新を実行します。
        /// </summary>
        public void Update( GameCore gameCore )
        {
            float rate;
            int remainder;


            if ( positionDistanceMove == true )
            {
                // Maps the frame count 0..positionDistanceFrame onto 0..90 degrees, and the sine
                // turns that into an ease-out. For example, with 30 frames, frame 15 gives 45°, a
                // rate of about 0.707, so the distance is already about 71% of the way. The frame
                // given to MovePositionDistance is the divisor here, so it must be positive.
                float param = ( float )positionDistanceFrameCnt / ( float )positionDistanceFrame * 90.0f;
                rate = ( float )Math.Sin( MathHelper.ToRadians( param ) );

                positionDistance = GameMath.Leap( positionDistanceFrom, positionDistanceTo, rate );

                // The frame with FrameCnt equal to Frame has already applied 90° (rate 1). The
                // move ends there instead of counting further.
                if ( positionDistanceFrame == positionDistanceFrameCnt )
                {
                    positionDistanceMove = false;
                }
                else
                {
                    positionDistanceFrameCnt++;
                }
            }


            // コントローラーの入力からカメラのYaw,Pitchを更新します。
            positionYaw -= GamePad.GetState( PlayerIndex.One ).ThumbSticks.Right.X;
            positionPitch -= GamePad.GetState( PlayerIndex.One ).ThumbSticks.Right.Y;
            // One wrap per frame is enough, because yaw never moves by more than one degree at a
            // time.
            if ( positionYaw < 0.0f )
            {
                positionYaw += 360.0f;
            }
            if ( positionYaw > 360.0f )
            {
                positionYaw -= 360.0f;
            }

            if ( positionPitch < 20.0f )
            {
                positionPitch = 20.0f;
            }
            if ( positionPitch > 80.0f )
            {
                positionPitch = 80.0f;
            }

            // Yaw,Pitchからカメラの回転マトリックスを更新します。
            position.X = 0;
            position.Y = 0;
            position.Z = -positionDistance;
            position = Vector3.Transform( position,
                Matrix.CreateRotationX( MathHelper.ToRadians( positionPitch ) ) *
                Matrix.CreateRotationY( MathHelper.ToRadians( positionYaw ) ) );
            position.X += lookat.X;
            position.Y += lookat.Y;
            position.Z += lookat.Z;


            if ( vibration == true )
            {
                // Every fifth frame, a new segment starts from the current offset. Its Z target
                // alternates +, -, +, - and shrinks linearly as the shake runs out. For example,
                // with 60 frames and power 10, the targets at frames 0, 5 and 10 are +10, about
                // -9.17 and about +8.33.
                if ( ( vibrationFrameCnt % 5 ) == 0 )
                {
                    vibrationOffsetFrom.X = vibrationOffset.X;
                    vibrationOffsetFrom.Y = vibrationOffset.Y;
                    vibrationOffsetFrom.Z = vibrationOffset.Z;

                    rate = 1.0f - ( float )vibrationFrameCnt / ( float )vibrationFrame;
                    remainder = ( vibrationFrameCnt / 5 ) % 4;
                    if ( ( remainder == 0 ) || ( remainder == 2 ) )
                    {
                        vibrationOffsetTo.Z = vibrationPower * rate;
                    }
                    else
                    {
                        vibrationOffsetTo.Z = -vibrationPower * rate;
                    }
                }

                // Within a segment, the step rate goes 0, 0.2 … 0.8, eased by 1 - cos(rate·90°).
                // The segment stops at about 0.69 of the way before the next segment takes a new
                // starting point. Only Z moves, because X and Y stay at the zeros set by
                // Vibration.
                rate = ( float )( vibrationFrameCnt % 5 ) / 5.0f;
                rate = 1.0f - ( float )Math.Cos( rate * 90.0f * ( Math.PI / 180.0f ) );

                vibrationOffset.X = GameMath.Leap( vibrationOffsetFrom.X, vibrationOffsetTo.X, rate );
                vibrationOffset.Y = GameMath.Leap( vibrationOffsetFrom.Y, vibrationOffsetTo.Y, rate );
                vibrationOffset.Z = GameMath.Leap( vibrationOffsetFrom.Z, vibrationOffsetTo.Z, rate );

                vibrationFrameCnt++;

                if ( vibrationFrameCnt == vibrationFrame )
                {
                    vibration = false;
                }
            }

            // The eye position is passed without the shake offset.
            effectManager.ParametersSet
                (
                "fvEyePosition",
                position
                );
        }

        /// <summary>
        /// カメラの焦点を設定します。
        /// </summary>
        public void SetLookAt( Vector3 lookat )
        {
            this.lookat.X = lookat.X;
            this.lookat.Y = lookat.Y;
            this.lookat.Z = lookat.Z;
        }

        /// <summary>
        /// カメラの距離を設定します。
        /// </summary>
        public void SetPositionDistance( float positionDistance )
        {
            // An active distance move is not cancelled here, so the next Update overwrites this
            // value with the eased one.
            this.positionDistance = positionDistance;
        }

        /// <summary>
        /// カメラの距離を移動します。
        /// </summary>
        public void MovePositionDistance( float positionDistance, int frame )
        {
            positionDistanceMove = true;
            positionDistanceFrame = frame;
            positionDistanceFrameCnt = 0;

            // The move starts from the current distance. Calling this during another move
            // therefore restarts from the in-between value.
            positionDistanceFrom = this.positionDistance;
            positionDistanceTo = positionDistance;
        }

        /// <summary>
        /// カメラのバイブレーションを開始します。
        /// </summary>
        public void Vibration( int frame, float power )
        {
            vibration = true;
            vibrationFrame = frame;
            vibrationFrameCnt = 0;
            vibrationPower = power;

            // Offsets are zeroed so a new shake starts from rest, even if one was still running.
            vibrationOffset.X = 0.0f;
            vibrationOffset.Y = 0.0f;
            vibrationOffset.Z = 0.0f;
            vibrationOffsetFrom.X = 0.0f;
            vibrationOffsetFrom.Y = 0.0f;
            vibrationOffsetFrom.Z = 0.0f;
            vibrationOffsetTo.X = 0.0f;
            vibrationOffsetTo.Y = 0.0f;
            vibrationOffsetTo.Z = 0.0f;


        }

        /// <summary>
        /// カメラのバイブレーションを停止します。
        /// </summary>
        public void VibrationStop()
        {
            vibration = false;
            vibrationFrame = 0;
            vibrationFrameCnt = 0;
            vibrationPower = 0.0f;

            vibrationOffset.X = 0.0f;
            vibrationOffset.Y = 0.0f;
            vibrationOffset.Z = 0.0f;
            vibrationOffsetFrom.X = 0.0f;
            vibrationOffsetFrom.Y = 0.0f;
            vibrationOffsetFrom.Z = 0.0f;
            vibrationOffsetTo.X = 0.0f;
            vibrationOffsetTo.Y = 0.0f;
            vibrationOffsetTo.Z = 0.0f;
        }

        /// <summary>
        /// カメラが動作中かを確認します。
        /// </summary>
        public bool IsMotion()
        {
            // Only the distance move counts as motion here; shaking is reported separately by
            // IsVibration.
            if ( positionDistanceMove == true )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// カメラが震動中かを確認します。
        /// </summary>
        public bool IsVibration()
        {
            if ( vibration == true )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ビュー変換行列を生成します。
        /// </summary>
        public Matrix CreateMatrix()
        {
            // The offset is added to both the eye and the target, so a shake slides the view
            // without turning it.
            if ( vibration == true )
            {
                return Matrix.CreateLookAt
                    (
                    position + vibrationOffset,
                    lookat + vibrationOffset,
                    Vector3.Up
                    );
            }
            else
            {
                return Matrix.CreateLookAt
                    (
                    position,
                    lookat,
                    Vector3.Up
                    );
            }
        }

        /// <summary>
        /// カメラの方向にベクトルを戻します。
        /// </summary>
        public void Transform( ref Vector3 vector )
        {
            // Only yaw is applied, so pitch is ignored. For example, with yaw 90, (0, 0, 1)
            // becomes (1, 0, 0).
            vector = Vector3.Transform( vector, Matrix.CreateRotationY( MathHelper.ToRadians( positionYaw ) ) );
        }



        /// <summary>
        /// エフェクトを解除します。
        /// </summary>
        public void EffectClear()
        {
            effectManager.Clear();
        }

        /// <summary>
        /// 効果のエフェクトを設定します。
        /// </summary>
        public void EffectSet( Effect effect )
        {
            effectManager.Set( effect );
        }
    }
}
