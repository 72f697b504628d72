/*
 * A Virus subtype that adds no members of its own.
 */
namespace fenlaro.virusgame.view
{
	public class MotherVirus : Virus
	{
	}
}
