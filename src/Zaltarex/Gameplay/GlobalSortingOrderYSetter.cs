using UnityEngine;

namespace Zaltarex.Gameplay
{
	/// <summary>
	/// Sorts this object's renderers by its height on screen, across all sorted objects: the lower
	/// it stands, the later it is drawn. Each renderer keeps its own order relative to the others.
	/// </summary>
	public class GlobalSortingOrderYSetter : MonoBehaviour, ISortingOrderSetter
	{
		/// <summary>Orders per world unit of height, e.g. 100 puts y = -1.5 at order 150.</summary>
		[SerializeField] private float ordersPerUnit = 100f;

		private Renderer[] renderers;
		private int[] relativeOrders;

		public int CurrentBaseOrder { get; private set; }

		protected void Awake()
		{
			renderers = GetComponentsInChildren<Renderer>(true);
			relativeOrders = new int[renderers.Length];
			for (int i = 0; i < renderers.Length; i++)
			{
				relativeOrders[i] = renderers[i].sortingOrder;
			}
		}

		public void UpdateOrder()
		{
			SetOrder(Mathf.RoundToInt(-transform.position.y * ordersPerUnit));
		}

		public void SetOrder(int sortingOrder)
		{
			CurrentBaseOrder = sortingOrder;
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].sortingOrder = sortingOrder + relativeOrders[i];
			}
		}
	}
}
