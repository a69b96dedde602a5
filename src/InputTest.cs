/*
 * Test behaviour that updates its own input manager every frame and logs whenever the right or
 * left trigger reads as pressed.
 */
using TORVAVIO;
using UnityEngine;

public class InputTest : MonoBehaviour
{
	private InputManager<InputAction> inputs;

	private void Awake()
	{
		inputs = new InputManager<InputAction>();
	}

	private void Update()
	{
		inputs.Update(Time.deltaTime);

		if (inputs.GetRightTriggerPressed())
		{
			Debug.Log("Right");
		}

		if (inputs.GetLeftTriggerPressed())
		{
			Debug.Log("Left");
		}
	}
}
