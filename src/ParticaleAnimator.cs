/*
 * Advances the particle system each frame by real elapsed time, so it keeps moving even when time
 * scale is slowed or paused.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticaleAnimator : MonoBehaviour 
{
	double lastTime;
	ParticleSystem particle;

	void Awake () 
	{
		particle = GetComponent<ParticleSystem>();
	}

	void Start ()
	{
		lastTime = Time.realtimeSinceStartup;
	}

	void Update () 
	{
		float deltaTime = Time.realtimeSinceStartup - (float)lastTime;
		particle.Simulate(deltaTime, true, false);
		lastTime = Time.realtimeSinceStartup;
	}
}
