/*
 * Draws a line from this object to target that grows out over 0.2 s. Its width depends on the
 * squared distance, and a particle system jumps to random points along the line. Start loads the
 * shared material and particle prefabs once into static fields, picks the red prefab when Colour
 * is red, and starts the growth tween; Update redraws every frame. On destroy the particles stop
 * emitting and are removed one second later.
 */
using UnityEngine;
using DG.Tweening;

namespace fenlaro.virusgame.view
{
	[RequireComponent(typeof(LineRenderer))]
	public class LineConnect : MonoBehaviour
	{
		public Transform target;
		public float maxWidth = 1;
		public float minWidth = 0.5f;
		private Color _colour = Color.white;
		/// <summary>
		/// Colour has to be set before Start for red particles to be chosen; setting it later only
		/// recolours the line.
		/// </summary>
		public Color Colour
		{
			get
			{
				return _colour;
			}
			set
			{
				_colour = value;
				GetComponent<LineRenderer>().SetColors(_colour, _colour);
			}
		}
		
		private static Material staticMaterial;
		private LineRenderer lineRenderer;
		private float percent;
		private GameObject particlesGO;
		private ParticleSystem _particles;
		private static GameObject particlesPrefab;
		private static GameObject particlesRedPrefab;
		
		private void Start()
		{
			if(staticMaterial == null)
			{
				staticMaterial = Resources.Load<Material>("LineMaterial");
			}
			
			lineRenderer = GetComponent<LineRenderer>();
			
			if(particlesPrefab == null)
			{
				particlesPrefab = Resources.Load<GameObject>("Particles");
			}
			
			if(particlesRedPrefab == null)
			{
				particlesRedPrefab = Resources.Load<GameObject>("ParticlesRed");
			}
			
			if(_colour == Color.red)
			{
				particlesGO = GameObject.Instantiate(particlesRedPrefab);
			}
			else
			{
				particlesGO = GameObject.Instantiate(particlesPrefab);
			}
			
			_particles = particlesGO.GetComponent<ParticleSystem>();
			
			_particles.transform.position = transform.position;
			_particles.Play();
			
			lineRenderer.material = staticMaterial;
			
			// Tweens percent from 0 to 1; Update draws that fraction of the line.
			DOTween.To(x => {
				percent = x;
			}, 0, 1, 0.2f);
			
			_particles.enableEmission = true;
		}
		
		public ParticleSystem Particles
		{
			get{ return _particles; }
		}
		
		private void Update()
		{
			lineRenderer.SetPosition(0, transform.position);
			
			if(target)
			{
				Vector3 start = transform.position;
				Vector3 dirVector = target.position - transform.position;
				
				lineRenderer.SetPosition(1, start + dirVector * percent);
				
				// A distance of 2 gives 4 * 0.15 + 0.1 = 0.7, which lies inside the default clamp
				// range of 0.5 to 1.
				float width = dirVector.sqrMagnitude * 0.15f + 0.1f;
				width = Mathf.Min(maxWidth, width);
				width = Mathf.Max(minWidth, width);
				
				lineRenderer.SetWidth(width, width);
				
				// The rate climbs from 10 toward 100 while the line grows, then drops back to 10
				// once the line is fully drawn.
				if(percent == 1)
				{
					_particles.emissionRate = 10;
				}
				else
				{
					_particles.emissionRate = 10 + 90 * percent;
				}
				
				_particles.transform.position = start + dirVector * Random.Range(0f, 1f);
			}
		}
		
		private void OnDestroy()
		{
			if(lineRenderer != null)
			{
				Destroy(lineRenderer);
			}
			
			if(_particles != null)
			{
				_particles.enableEmission = false;
			}
			
			if(particlesGO != null)
			{
				// The particle object is a separate instance, so it lives on after this component
				// and is removed one second after emission stops.
				particlesGO.AddComponent<DestroyAfter>().seconds = 1;
			}
		}
	}
}
