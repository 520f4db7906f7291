using UnityEngine;

/// <summary>
/// Turns the background strips around the tunnel axis. In play they turn each fixed frame by the
/// global step that Player sets from the distance run, plus the close step that a left or right
/// move kicks in and that dies away. In the menus they stand still in the menu look.
/// </summary>
public class StripsManager : MonoBehaviour
{
	public Renderer[] strips;

	public Color menuColor = new Color(0.41f, 0.43f, 0.5f, 1f);
	public Color gameColor = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// The share of the close step kept from one fixed frame to the next.
	/// </summary>
	public float closeAngleStepDecay = 0.9f;

	// radians per fixed frame
	public float globalAngleStep = 0f;
	public float globalAngleStepSign = 1f;
	public float closeAngleStep = 0f;

	private bool menuStyle;

	private Quaternion[] startRotations;

	void Awake()
	{
		startRotations = new Quaternion[strips.Length];
		for (int i = 0; i < strips.Length; i++)
		{
			startRotations[i] = strips[i].transform.localRotation;
		}
	}

	void FixedUpdate()
	{
		if (menuStyle)
		{
			return;
		}

		float angle = (globalAngleStep + closeAngleStep) * Mathf.Rad2Deg;
		foreach (Renderer strip in strips)
		{
			strip.transform.localRotation = strip.transform.localRotation * Quaternion.Euler(0f, 0f, angle);
		}

		closeAngleStep *= closeAngleStepDecay;
	}

	public void EnableMenuStyle(bool enable)
	{
		menuStyle = enable;

		foreach (Renderer strip in strips)
		{
			strip.material.SetColor("_Color", menuStyle ? menuColor : gameColor);
		}
	}

	public void ResetStrips()
	{
		globalAngleStep = 0f;
		globalAngleStepSign = 1f;
		closeAngleStep = 0f;

		for (int i = 0; i < strips.Length; i++)
		{
			strips[i].transform.localRotation = startRotations[i];
		}
	}
}
