/*
 * Fades the renderer's material alpha toward 1 while the mask is on and toward 0 while it is off,
 * starting fully visible. Fading in takes about 2 seconds and fading out about 0.5 seconds. The
 * renderer is disabled once fully faded out and enabled again by MaskOn.
 */
using System;
using UnityEngine;

[Serializable]
public class MaskPlaneController : MonoBehaviour
{
	private Renderer itsRenderer;

	private float itsMaskAlpha;

	private bool isMaskOn;

	public virtual void Awake()
	{
		itsRenderer = renderer;
		itsRenderer.enabled = true;
		itsMaskAlpha = 1f;
		isMaskOn = true;
	}

	public virtual void Update()
	{
		if (isMaskOn)
		{
			if (itsMaskAlpha < 1f)
			{
				itsMaskAlpha += 0.5f * Time.deltaTime;
				if (1f < itsMaskAlpha)
				{
					Color color = itsRenderer.material.color;
					color.a = 1f;
					itsRenderer.material.color = color;
				}
				else
				{
					Color color = itsRenderer.material.color;
					color.a = itsMaskAlpha;
					itsRenderer.material.color = color;
				}
			}
		}
		else if (0f < itsMaskAlpha)
		{
			itsMaskAlpha -= 2f * Time.deltaTime;
			if (itsMaskAlpha < 0f)
			{
				Color color = itsRenderer.material.color;
				color.a = 0f;
				itsRenderer.material.color = color;
				itsRenderer.enabled = false;
			}
			else
			{
				Color color = itsRenderer.material.color;
				color.a = itsMaskAlpha;
				itsRenderer.material.color = color;
			}
		}
	}

	public virtual void MaskOn()
	{
		// Fading in resumes from the current alpha, not from 0.
		isMaskOn = true;
		itsRenderer.enabled = true;
	}

	public virtual void MaskOff()
	{
		isMaskOn = false;
	}
}
