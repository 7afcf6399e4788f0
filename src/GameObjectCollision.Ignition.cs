/*
 * Sorts game objects into 64 lists by the collision region each object reports, and locks the
 * array for every change. Add asks the object for its region, while Remove needs the caller to
 * pass that region back so the right list is searched.
 */
using System;
using System.Collections.Generic;

namespace TormeBex
{
	public class GameObjectCollision
	{
		public List<GameObjectBase>[] listCollision = new List<GameObjectBase>[64];

		public GameObjectCollision()
		{
			for (int i = 0; i < listCollision.Length; i++)
			{
				listCollision[i] = new List<GameObjectBase>();
			}
		}

		public void Clear()
		{
			lock (listCollision)
			{
				foreach (List<GameObjectBase> lstCollision in listCollision)
				{
					lstCollision.Clear();
				}
			}
		}

		public void Add(GameObjectBase gameObject)
		{
			int region;

			region = gameObject.GetCollisionRegion();

			lock (listCollision)
			{
				listCollision[region].Add(gameObject);
			}
		}
		
		public void Remove(int region, GameObjectBase gameObject)
		{
			lock (listCollision)
			{
				listCollision[region].Remove(gameObject);
			}
		}
	}
}
