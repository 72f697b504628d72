/*
 * A Cell subtype with no members of its own; the virus classes here derive from it.
 */
namespace fenlaro.virusgame.view
{
	public class Virus : Cell
	{
	}
}
