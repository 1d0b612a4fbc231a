using UnityEngine;

public class UIParticle : MonoBehaviour 
{
	private ParticleSystemRenderer m_renderer;
	
	/// <summary>
	/// Draws the particles in the queue where the enclosing UIPanel begins, so they sort with that
	/// panel's widgets.
	/// </summary>
	void Awake()
	{
		m_renderer = GetComponent<ParticleSystemRenderer>();
		int sortOrder = GetComponentInParent<UIPanel>().startingRenderQueue;		
		string k = GetComponentInParent<UIPanel>().gameObject.name;
		
		// Use this renderer's own material instance so other renderers keep their queue.
		m_renderer.material.renderQueue = sortOrder;
	}
}
