using System;
using System.Collections.Generic;

namespace TormeBex
{
	public class GameObjectCollision
	{
		/// <summary>
		/// Objects are bucketed by GetCollisionRegion, which must return 0 to 63. Any other value
		/// throws when indexed.
		/// </summary>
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
			// The array itself is the lock object, so Clear, Add and Remove exclude each other
			// across threads.
			Boolean lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(listCollision, ref lockTaken);

				foreach (List<GameObjectBase> lstCollision in listCollision)
				{
					lstCollision.Clear();
				}
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(listCollision);
				}
			}
		}

		public void Add(GameObjectBase gameObject)
		{
			int region;

			region = gameObject.GetCollisionRegion();

			Boolean lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(listCollision, ref lockTaken);

				listCollision[region].Add(gameObject);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(listCollision);
				}
			}
		}
		
		/// <summary>
		/// The caller supplies the region. It must match the one used in Add, or the object stays
		/// in its old list.
		/// </summary>
		public void Remove(int region, GameObjectBase gameObject)
		{
			Boolean lockTaken = false;
			try
			{
				System.Threading.Monitor.Enter(listCollision, ref lockTaken);

				listCollision[region].Remove(gameObject);
			}
			finally
			{
				if (lockTaken)
				{
					System.Threading.Monitor.Exit(listCollision);
				}
			}
		}
	}
}
