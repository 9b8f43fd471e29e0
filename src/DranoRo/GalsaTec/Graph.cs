/*
 * Keeps an undirected adjacency list and finds every node reachable from a given node by
 * breadth-first search. LinkNode stores each edge in both directions and creates any endpoint that
 * is missing. GetRoute clears and refills two member collections on every call, then returns a new
 * array copied from them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DranoRo.GalsaTec {
	public class Graph<T> {
		/// <summary>
		/// Serves as the breadth-first queue: GetRoute walks it by index while appending to it, so
		/// its final order is the visit order.
		/// </summary>
		protected readonly List<T> _foundedRouteList;
		protected readonly HashSet<T> _hashedIterData;
		protected readonly Dictionary<T, List<T>> _containData;
		
		public Graph() {
			_containData = new Dictionary<T, List<T>>();
			_hashedIterData = new HashSet<T>();
			_foundedRouteList = new List<T> ();
		}
		
		//node 추가
		public void AddNode(T node) {
			// Dictionary.Add throws ArgumentException for a node already present, unlike LinkNode,
			// which checks first.
			_containData.Add(node, new List<T>());
		}

		public void AddNodeRange(IEnumerable<T> enumerable) {
			using (IEnumerator<T> tIE = enumerable.GetEnumerator()) {
				while(tIE.MoveNext()) {
					_containData.Add(tIE.Current, new List<T>());
				}
			}
		}
		//node 추가된 것에 대한 link정보
		public void LinkNode(T node1, T node2) {
			if (!_containData.ContainsKey(node1)) {
				_containData.Add(node1, new List<T>());
			}
			if (!_containData.ContainsKey(node2)) {
				_containData.Add(node2, new List<T>());
			}
			// Linking the same pair twice stores each neighbor twice; the visited set in GetRoute
			// skips the repeat.
			_containData[node1].Add(node2);
			_containData[node2].Add(node1);
		}
		//내가 가진 noede router return
		public T[] GetRoute(T node) {
			_hashedIterData.Clear();
			_foundedRouteList.Clear();

			// A node that was never added gives null, not an empty array.
			if (!_containData.ContainsKey (node))
				return null;

			_foundedRouteList.Add(node);
			_hashedIterData.Add(node);
			// Count is read again on each pass, so nodes appended inside the loop are visited too;
			// links A-B and B-C searched from A give [A, B, C].
			for (int tI = 0; tI < _foundedRouteList.Count; ++tI) {
				foreach(T node_node in _containData[_foundedRouteList[tI]]) {
					if (!_hashedIterData.Contains(node_node)) {
						_hashedIterData.Add(node_node);
						_foundedRouteList.Add(node_node);
					}
				}
			}
			return _foundedRouteList.ToArray();
		}
	}
}
