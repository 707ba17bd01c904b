/*
 * Base for scrolling lists that load their items in pages. While the load marker is near enough to
 * the panel, Update asks the subclass's coroutine for the next page, skipping the items already
 * loaded. The subclass creates items with InstantiateNewItem and hands them to the callback. The
 * callback appends them, stops further loads when a page comes back short, and clears the
 * running-load flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UIElements.General.LoadingViews
{
	public abstract class LoadingView<T> : MonoBehaviour where T : UnityEngine.Object
	{
		[Header("Parameters")] [SerializeField] [Range(-1, 1)]
		private float loadOffset = 1.25f;

		[SerializeField] private int itemsPerLoad = 5;

		[Header("Prefab")] [SerializeField] private T itemPrefab;

		[Header("UI Elements")] [SerializeField]
		private RectTransform panel;

		[SerializeField] private Transform loadTransform;

		[SerializeField] private Transform contentTransform;

		[Header("Debug")] [SerializeField] private bool debug;

		protected bool CanLoad { get; set; } = true;

		private List<T> LoadedItems { get; set; } = new List<T>();
		private Coroutine LoadCoroutine { get; set; }
		private bool IsLoading => LoadCoroutine != null;

		private void Update()
		{
			if (!CanLoad || IsLoading)
			{
				return;
			}

			// With a panel height of 800 and a loadOffset of 0.25 the limit is 1000, so a marker
			// at y -900 starts a load.
			if (-loadTransform.position.y < panel.sizeDelta.y * (1 + loadOffset))
			{
				if (debug) Debug.Log($"Cargando datos {LoadedItems.Count} a {LoadedItems.Count + itemsPerLoad}");
				LoadCoroutine = StartCoroutine(
					LoadItemsCoroutine(
						LoadedItems.Count,
						itemsPerLoad,
						x => { OnLoadedDataCallback(x); }
					)
				);
			}
		}

		protected abstract IEnumerator LoadItemsCoroutine(int skip, int limit, Action<IEnumerable<T>> onLoadedCallback);

		protected T InstantiateNewItem()
		{
			return Instantiate(itemPrefab, contentTransform);
		}

		private void OnLoadedDataCallback(IEnumerable<T> loadedItems)
		{
			var oldValue = LoadedItems.Count;
			LoadedItems.AddRange(loadedItems);
			var loadedSize = LoadedItems.Count - oldValue;

			// For example, 3 items returned when 5 were asked for means the source is exhausted.
			if (loadedSize < itemsPerLoad)
			{
				CanLoad = false;
			}

			if (debug) Debug.Log($"Se han cargado {loadedSize} items.");

			// The marker is moved below the new items so that scrolling reaches it again.
			loadTransform.SetAsLastSibling();
			// Only this reset allows the next load; a subclass that never calls back stops the
			// paging.
			LoadCoroutine = null;
		}
	}
}
