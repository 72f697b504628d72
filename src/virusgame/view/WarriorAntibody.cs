/*
 * An Antibody subtype that adds no members of its own.
 */
using UnityEngine;

namespace fenlaro.virusgame.view
{
	public class WarriorAntibody : Antibody
	{
	}
}
