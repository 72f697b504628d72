/*
 * Component that holds an integer id for a cell object.
 */
using UnityEngine;

namespace fenlaro.virusgame.view {
	public class Cell : MonoBehaviour {

		public int id;

		public Cell () {
		}
	}
}
