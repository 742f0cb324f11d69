/*
 * Stops its ParticleSystem, children included, effectDuration seconds after each enable, and
 * disables a CFX_Demo_Translate on the object if there is one.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	/// <summary>
	/// Sau thời gian này sẽ dừng lại
	/// </summary>
	public float effectDuration = 2.5f;
	private float remainingTime;

	void OnEnable()
	{
		remainingTime = effectDuration;
	}

	void Update()
	{
		// Once the countdown passes zero it stays there, so Stop runs once per enable.
		if (remainingTime > 0)
		{
			remainingTime -= Time.deltaTime;
			if (remainingTime <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				CFX_Demo_Translate demo = gameObject.GetComponent<CFX_Demo_Translate>();
				if (demo != null)
				{
					demo.enabled = false;
				}
			}
		}
	}
}
