/*
 * Lists the character poses: standing, sitting and in a wheelchair.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Characters;

public enum Pose
{
	Standing,
	Sitting,
	Wheelchair
}
