/*
 * A virus that raises OnFloatDeath and then destroys itself once its local y rises above 5.5.
 */
using System;
using UnityEngine;

namespace fenlaro.virusgame.view
{
	public class MicroVirus : Virus
	{
		public event Action<MicroVirus> OnFloatDeath;

		private void Update()
		{
			if(transform.localPosition.y > 5.5f)
			{
				if(OnFloatDeath != null)
					OnFloatDeath(this);
				
				Destroy(gameObject);
			}
		}
	}
}
