using UnityEngine;

/// <summary>
/// Holds the background lens particles behind the tunnel. They play all the time; GUIManager shows
/// their renderer in play and hides it in the menus.
/// </summary>
public class LensManager : MonoBehaviour
{
	public ParticleSystem backgroundLensParticleSystem;

	void Start()
	{
		backgroundLensParticleSystem.Play();
	}
}
