/*
 * Lays out instances of a prefab along the four sides of a rectangle centred on this object, at x
 * = ±xOffset and y = ±yOffset in local space. Reset destroys every instance tracked in m_Bowlings,
 * clears the list and spawns a fresh set, so calling it again never leaves duplicates.
 */
using Fancy;
using System.Collections.Generic;
using UnityEngine;

namespace Gyro
{
	public class BowlingSpawner : MonoBehaviour
	{
		public GameObject bowlingPrefab;
		public int countPerEdge = 10;
		public float xOffset;
		public float yOffset;
		public float cornerPadding;

		private List<GameObject> m_Bowlings = new List<GameObject>();

		public void Reset()
		{
			foreach (var bowling in m_Bowlings)
			{
				Destroy(bowling);
			}

			m_Bowlings.Clear();
			
			SpawnAllBowlings();
		}

		private void SpawnAllBowlings()
		{
			// Top line.
			SpawnBowlingOnEdgeY(-yOffset);

			// Bottom line.
			SpawnBowlingOnEdgeY(yOffset);
			
			// Left line.
			SpawnBowlingOnEdgeX(-xOffset);
			
			// Right line.
			SpawnBowlingOnEdgeX(xOffset);
		}

		// Place the bowlings on top/bottom lines.
		private void SpawnBowlingOnEdgeY(float y)
		{
			float minX = -xOffset + cornerPadding;
			// Spreads countPerEdge points evenly from minX up to xOffset - cornerPadding; e.g.
			// xOffset 5, cornerPadding 1 and countPerEdge 5 give deltaX 8 / 4 = 2 and x = -4, -2,
			// 0, 2, 4.
			float deltaX = (2f * xOffset - 2f * cornerPadding) / (countPerEdge-1);

			var firstPos = new Vector3(minX, y, 0f);

			for (int i=0; i<countPerEdge; i++)
			{
				SpawnSingleBowling(firstPos);
				firstPos.x += deltaX;
			}
		}

		// Place the bowlings on left/right lines.
		private void SpawnBowlingOnEdgeX(float x)
		{
			float minY = -yOffset + cornerPadding;
			float deltaY = (2f * yOffset - 2f * cornerPadding) / (countPerEdge-1);

			var firstPos = new Vector3(x, minY, 0f);

			for (int i=0; i<countPerEdge; i++)
			{
				SpawnSingleBowling(firstPos);
				firstPos.y += deltaY;
			}
		}

		private void SpawnSingleBowling(Vector3 position)
		{
			GameObject instance = Instantiate(bowlingPrefab, transform);
			instance.transform.localPosition = position;
			m_Bowlings.Add(instance);
		}
	}
}
