/*
 * Counts a timer down from the value given to SetTime while counting is on, and dispatches a
 * timer-complete event when it reaches zero. Each active frame it calls UpdateGraphic, which
 * subclasses override to draw progress.
 */
using System;
using strange.extensions.mediation.impl;
using dorlavan.extensions.pagecontroller.api;
using dorlavan.extensions.pagecontroller.api.events;
using fenlaro.virusgame.constant;
using UnityEngine;
using fenlaro.virusgame.events;

namespace fenlaro.virusgame.view
{
	public class TimerView : EventView, IPageView
	{
		[SerializeField] protected float timer;
		protected float startTime = 0;
		protected bool counting = false;
		
		protected float percent
		{
			get
			{
				// Gives the fraction of time remaining: 3 of 12 seconds left gives 0.25. It is 0
				// before SetTime is called.
				return startTime != 0 ? timer / startTime : 0;
			}
		}

		private void Awake()
		{
			// Runs the base Start during Awake, while the Start override below stays empty.
			base.Start();
		}

		protected override void Start ()
		{
			
		}

		public virtual void StartCountdown()
		{
			counting = true;
		}

		public virtual void SetTime(float time)
		{
			startTime = time;
			timer = time;
		}

		public virtual void Pause()
		{
			counting = false;
		}
		
		protected virtual void Update()
		{
			if(!counting)
				return;
			
			//timer
			if(timer != 0)
			{
				timer -= Time.deltaTime;
				// Clamping to 0 makes the check above skip further ticks, so the complete event
				// fires once until SetTime is called again.
				if(timer <= 0)
				{
					timer = 0;

					dispatcher.Dispatch(new TimerEvent(TimerEvent.Type.TIMER_COMPLETE));
				}
				
				UpdateGraphic();
			}
		}
		
		protected virtual void UpdateGraphic()
		{

		}


		#region IPageView implementation
		
		GameObject IPageView.gameObject
		{
			get
			{
				return gameObject;
			}
		}
		
		#endregion
	}
}
