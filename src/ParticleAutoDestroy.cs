/*
 * Tears down a particle effect. DestroyParticle stops emission on each child system that is still
 * emitting, and deactivates that system after its own delay from times. The whole object is
 * destroyed after the longest delay plus 0.1 seconds. When needAutoDestroy is set, Start schedules
 * that destroy directly.
 */
using System.Collections;
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem[] pss;

	[SerializeField]
	private float[] times;

	[SerializeField]
	private bool[] flags;

	[SerializeField]
	private float destroyTime;

	public bool needAutoDestroy;

	private void Start()
	{
		this.Init();
	}

	private void Init()
	{
		this.pss = base.GetComponentsInChildren<ParticleSystem>();
		this.flags = new bool[this.pss.Length];
		for (int i = 0; i < this.flags.Length; i++)
		{
			this.flags[i] = false;
		}
		this.destroyTime = 0f;
		// destroyTime becomes the largest entry of times: {0.5, 2, 1} gives 2, and an empty array
		// leaves it at 0.
		for (int j = 0; j < this.times.Length; j++)
		{
			if (this.times[j] >= this.destroyTime)
			{
				this.destroyTime = this.times[j];
			}
		}
		if (this.needAutoDestroy)
		{
			base.StartCoroutine(this.DelayDestroy(this.destroyTime));
		}
	}

	public void DestroyParticle()
	{
		for (int i = 0; i < this.pss.Length; i++)
		{
			if (this.pss[i].emission.enabled)
			{
				// times is indexed by the child order found in Init, so it needs an entry for each
				// child system.
				base.StartCoroutine(this.DelayActive(this.pss[i], this.times[i]));
			}
		}
		base.StartCoroutine(this.DelayDestroy(this.destroyTime));
	}

	private IEnumerator DelayActive(ParticleSystem ps, float time)
	{
		ParticleSystem.EmissionModule emission = ps.emission;
		emission.enabled = false;
		yield return new WaitForSeconds(time);
		ps.gameObject.SetActive(false);
		yield break;
	}

	private IEnumerator DelayDestroy(float time)
	{
		yield return new WaitForSeconds(time + 0.1f);
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}
}
