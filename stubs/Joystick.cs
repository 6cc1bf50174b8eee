// Stand-in for the mobile on-screen Joystick script, which is not part of this code: the example
// host sets position and tapCount as a finger would.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	public int tapCount;

	public void Disable()
	{
		enabled = false;
		position = new Vector2(0, 0);
	}
}
