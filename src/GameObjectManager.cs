/*
 * Runs the per-frame passes over lists of game objects: moving them and dropping those whose Move
 * returns true, drawing them, and pairing them for collisions. It also holds helpers for world
 * matrices, squared distance and X–Z direction. Collision passes call CollisionCheck on both
 * objects and, if either reports a hit, call Collision on both. In the list overloads, a list
 * member whose Collision returns true is removed from that list, but only after the loop
 * enumerating it has ended. The grid overloads scan only the cells that an object's
 * GetCollisionRegion covers, in a grid of eight cells per row, and add the number of objects
 * scanned to collisionTime.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TormeBex
{
	//----------------------------------------
	/// <summary>
	/// GameObject管理クラス
	/// </summary>
	//----------------------------------------
	public class GameObjectManager
	{
		/// <summary>
		/// Scratch list shared by Move and the two list-against-list collision passes. Each of them
		/// clears it first, so none of them can run inside another.
		/// </summary>
		private List<GameObjectBase> listRemove;

		//----------------------------------------
		/// <summary>
		/// インスタンス初期化
		/// </summary>
		//----------------------------------------
		public GameObjectManager()
		{
			listRemove = new List<GameObjectBase>();
		}

		//----------------------------------------
		/// <summary>
		/// GameObjectのスケール、回転、平行移動からマトリクスを作成
		/// </summary>
		//----------------------------------------
		public Matrix Transform(GameObjectBase gameObject)
		{
			// XNA multiplies row vectors, so the object is scaled first, then rotated about Y, X
			// and Z in that order (angles in degrees), and translated last.
			Matrix matrix = Matrix.CreateScale(gameObject.scale) * Matrix.CreateRotationY(MathHelper.ToRadians(gameObject.rotation.Y)) * Matrix.CreateRotationX(MathHelper.ToRadians(gameObject.rotation.X)) * Matrix.CreateRotationZ(MathHelper.ToRadians(gameObject.rotation.Z)) * Matrix.CreateTranslation(gameObject.position);
			return matrix;
		}

		//----------------------------------------
		/// <summary>
		/// GameObjectの距離の二乗を取得
		/// </summary>
		//----------------------------------------
		public float Distance(GameObjectBase gameObject1, GameObjectBase gameObject2)
		{
			float x = gameObject1.position.X - gameObject2.position.X;
			float y = gameObject1.position.Y - gameObject2.position.Y;
			float z = gameObject1.position.Z - gameObject2.position.Z;
			// Left squared to avoid a square root; callers compare it against a squared radius
			// such as 24 * 24.
			return x * x + y * y + z * z;
		}

		//----------------------------------------
		/// <summary>
		/// 方向を求める
		/// </summary>
		//----------------------------------------
		public float Direction(Vector3 positionFrom, Vector3 positionTo)
		{
			float direction;
			float x = positionTo.X - positionFrom.X;
			// Y is ignored, so the direction lies in the X–Z plane that the objects move in.
			float z = positionTo.Z - positionFrom.Z;
			direction = GameMath.GetDirection(x, z);
			return direction;
		}

		//----------------------------------------
		/// <summary>
		/// 方向を求める
		/// </summary>
		//----------------------------------------
		public float Direction(GameObjectBase gameObjectFrom, GameObjectBase gameObjectTo)
		{
			return Direction(gameObjectFrom.position, gameObjectTo.position);
		}

		//----------------------------------------
		/// <summary>
		/// GameObject群を移動させる
		/// </summary>
		//----------------------------------------
		public void Move(GameCore gameCore, List<GameObjectBase> listGameObject)
		{
			bool isDelete = false;
			listRemove.Clear();
			foreach (GameObjectBase gameObject in listGameObject)
			{
				isDelete = gameObject.Move(gameCore);
				if (isDelete == true)
				{
					// Removal waits until after the loop because a List cannot change while
					// foreach enumerates it.
					listRemove.Add(gameObject);
				}
			}
			foreach (GameObjectBase gameObject in listRemove)
			{
				listGameObject.Remove(gameObject);
			}
		}

		//----------------------------------------
		/// <summary>
		/// GameObject群を描画する
		/// </summary>
		//----------------------------------------
		public void Draw(GraphicsDeviceManager graphics, ContentManager content, GameCore gameCore, List<GameObjectBase> listGameObject)
		{
			foreach (GameObjectBase gameObject in listGameObject)
			{
				gameObject.Draw(graphics, content, gameCore);
			}
		}

		//----------------------------------------
		/// <summary>
		/// GameObjectと他のGameObjectと当たり判定
		/// </summary>
		//----------------------------------------
		public bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject1, GameObjectBase gameObject2)
		{
			bool isHit = false;
			bool hit1 = false;
			bool hit2 = false;
			// Both sides are asked because either object may define the hit test. The Collision
			// results are ignored here, so nothing is removed.
			hit1 = gameObject1.CollisionCheck(gameCore, gameObject2);
			hit2 = gameObject2.CollisionCheck(gameCore, gameObject1);
			if (hit1 == true || hit2 == true)
			{
				gameObject1.Collision(gameCore, gameObject2);
				gameObject2.Collision(gameCore, gameObject1);
				isHit = true;
			}
			return isHit;
		}

		//----------------------------------------
		/// <summary>
		/// GameObjectと他のGameObject群と当たり判定
		/// </summary>
		//----------------------------------------
		public bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject, List<GameObjectBase> listGameObject)
		{
			bool isHit = false;
			bool hit1 = false;
			bool hit2 = false;
			bool hit2Remove = false;
			GameObjectBase gameObjectRemove = null;
			// The loop stops at the first hit, so gameObject meets at most one member of the list
			// per call.
			foreach (GameObjectBase gameObject2 in listGameObject)
			{
				hit1 = gameObject.CollisionCheck(gameCore, gameObject2);
				hit2 = gameObject2.CollisionCheck(gameCore, gameObject);
				if (hit1 == true || hit2 == true)
				{
					gameObject.Collision(gameCore, gameObject2);
					// Only the list member's result decides removal; gameObject's own return value
					// is discarded.
					hit2Remove = gameObject2.Collision(gameCore, gameObject);
					if (hit2Remove == true)
					{
						gameObjectRemove = gameObject2;
					}
					isHit = true;
					break;
				}
			}
			if (gameObjectRemove != null)
			{
				listGameObject.Remove(gameObjectRemove);
			}

			return isHit;
		}

		//----------------------------------------
		/// <summary>
		/// GameObject群と他のGameObject群と当たり判定
		/// </summary>
		//----------------------------------------
		public void CollisionCheck(GameCore gameCore, List<GameObjectBase> listGameObject1, List<GameObjectBase> listGameObject2)
		{
			bool hit1 = false;
			bool hit2 = false;
			bool hit2Remove = false;
			listRemove.Clear();
			GameObjectBase gameObjectRemove = null;
			foreach (GameObjectBase gameObject1 in listGameObject1)
			{
				foreach (GameObjectBase gameObject2 in listGameObject2)
				{
					hit1 = gameObject1.CollisionCheck(gameCore, gameObject2);
					hit2 = gameObject2.CollisionCheck(gameCore, gameObject1);
					if (hit1 == true || hit2 == true)
					{
						// Because of the break below, each gameObject1 is resolved against at most
						// one member of listGameObject2 per pass.
						hit2Remove = gameObject1.Collision(gameCore, gameObject2);
						if (hit2Remove == true)
						{
							listRemove.Add(gameObject1);
						}
						hit2Remove = gameObject2.Collision(gameCore, gameObject1);
						if (hit2Remove == true)
						{
							gameObjectRemove = gameObject2;
						}
						break;
					}
				}
				// Removing here, outside the inner loop, keeps later members of listGameObject1
				// from meeting an object that was already destroyed.
				if (gameObjectRemove != null)
				{
					listGameObject2.Remove(gameObjectRemove);
				}
			}
			// Members of listGameObject1 are removed only now, since the outer foreach was
			// enumerating that list.
			foreach (GameObjectBase gameObject1 in listRemove)
			{
				listGameObject1.Remove(gameObject1);
			}
		}

		//----------------------------------------
		/// <summary>
		/// GameObjectと他のGameObject群と当たり判定
		/// </summary>
		//----------------------------------------
		public bool CollisionCheck(GameCore gameCore, GameObjectBase gameObject, List<GameObjectBase> listGameObject, GameObjectCollision collision, ref int collisionTime)
		{
			bool isHit = false;
			bool hit1 = false;
			bool hit2 = false;
			bool hit2Remove = false;
			GameObjectBase gameObjectRemove = null;
			int collisionRegionStartX = 0;
			int collisionRegionStartY = 0;
			int collisionRegionEndX = 0;
			int collisionRegionEndY = 0;
			int number = 0;
			// The returned cell indices are inclusive bounds, as the <= in both loops shows.
			gameObject.GetCollisionRegion(out collisionRegionStartX, out collisionRegionStartY, out collisionRegionEndX, out collisionRegionEndY);

			for (int y = collisionRegionStartY; y <= collisionRegionEndY; y++)
			{
				for (int x = collisionRegionStartX; x <= collisionRegionEndX; x++)
				{
				// Cells are stored row by row, eight per row; for example, cell x = 3, y = 2 is
				// bucket 3 + 2 * 8 = 19.
				number = x + y * 8;
				foreach (GameObjectBase gameObject2 in collision.listCollision[number])
				{
					hit1 = gameObject.CollisionCheck(gameCore, gameObject2);
					hit2 = gameObject2.CollisionCheck(gameCore, gameObject);
					if (hit1 == true || hit2 == true)
					{
						gameObject.Collision(gameCore, gameObject2);
						hit2Remove = gameObject2.Collision(gameCore, gameObject);
						if (hit2Remove == true)
						{
							gameObjectRemove = gameObject2;
						}
						isHit = true;
						break;
					}
				}
				// The size of each scanned cell is added even when the loop broke early, so
				// collisionTime counts objects in visited cells rather than tests made.
				collisionTime = collisionTime + collision.listCollision[number].Count;
				if (gameObjectRemove != null)
				{
					listGameObject.Remove(gameObjectRemove);
					// The object is taken out of both the flat list and this cell's bucket.
					collision.Remove(number, gameObjectRemove);
				}
				}
			}

			return isHit;
		}

		//----------------------------------------
		/// <summary>
		/// GameObject群と他のGameObject群と当たり判定
		/// </summary>
		//----------------------------------------
		public void CollisionCheck(GameCore gameCore, List<GameObjectBase> listGameObject1, List<GameObjectBase> listGameObject2, GameObjectCollision collision2, ref int collisionTime)
		{
			bool hit1 = false;
			bool hit2 = false;
			bool hit2Remove = false;
			listRemove.Clear();
			foreach (GameObjectBase gameObject1 in listGameObject1)
			{
				int collisionRegionStartX = 0;
				int collisionRegionStartY = 0;
				int collisionRegionEndX = 0;
				int collisionRegionEndY = 0;
				// Set once gameObject1 is destroyed, so that it meets nothing in its other cells.
				bool isRemove = false;
				gameObject1.GetCollisionRegion(out collisionRegionStartX, out collisionRegionStartY, out collisionRegionEndX, out collisionRegionEndY);
				for (int y = collisionRegionStartY; y <= collisionRegionEndY && !isRemove; y++)
				{
					for (int x = collisionRegionStartX; x <= collisionRegionEndX && !isRemove; x++)
					{
						// Reset for each cell so that a removal found in one cell is not repeated
						// in the next.
						GameObjectBase gameObjectRemove = null;
						int number = x + y * 8;
						foreach (GameObjectBase gameObject2 in collision2.listCollision[number])
						{
							hit1 = gameObject1.CollisionCheck(gameCore, gameObject2);
							hit2 = gameObject2.CollisionCheck(gameCore, gameObject1);
							if (hit1 == true || hit2 == true)
							{
								hit2Remove = gameObject1.Collision(gameCore, gameObject2);
								if (hit2Remove == true)
								{
									listRemove.Add(gameObject1);
									isRemove = true;
								}
								hit2Remove = gameObject2.Collision(gameCore, gameObject1);
								if (hit2Remove == true)
								{
									gameObjectRemove = gameObject2;
									// Both branches leave the cell at the first hit; this one also
									// records the cell member for removal.
									break;
								}
								break;
							}
						}
						// As in the single-object overload, this adds the full cell size whether
						// or not a hit cut the scan short.
						collisionTime = collisionTime + collision2.listCollision[number].Count;
						if (gameObjectRemove != null)
						{
							// Done after the foreach over the cell has ended, and removed from
							// both the flat list and this cell's bucket.
							listGameObject2.Remove(gameObjectRemove);
							collision2.Remove(number, gameObjectRemove);
						}
					}
				}
			}
			foreach (GameObjectBase gameObject1 in listRemove)
			{
				listGameObject1.Remove(gameObject1);
			}
		}
	}
}
