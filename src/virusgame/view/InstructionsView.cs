/*
 * Plays a looping tutorial in which a hand marker moves to each cell in turn, lines join
 * consecutive cells, and a "+score" hint pops up at each cell visited. Awake builds one DOTween
 * sequence whose callbacks advance and reset a shared score index. OnDestroy kills that sequence
 * together with the view. Continue dispatches a next-page event, and the Escape key dispatches a
 * back-page event.
 */
using System;
using dorlavan.extensions.pagecontroller.api;
using strange.extensions.mediation.impl;
using DG.Tweening;
using UnityEngine;
using dorlavan.extensions.pagecontroller.api.events;


namespace fenlaro.virusgame.view
{
	public class InstructionsView : EventView, IPageView
	{
		public Transform hand;
		public Transform[] cells;
		public Vector3[] scoreOffset;
		public int[] scores;
		
		public void Continue()
		{
			dispatcher.Dispatch(new PageEvent(PageEvent.Type.NEXT_PAGE));
		}

		protected void Awake()
		{
			sequence = DOTween.Sequence();
			
			// cells, scores and scoreOffset are indexed together, so scores and scoreOffset need
			// at least as many entries as cells.
			for(int i=0; i<cells.Length; i++)
			{
				if(i < cells.Length-1)
				{
					cells[i].gameObject.AddComponent<LineConnect>().target = cells[i+1];
				}

				sequence.Append(hand.DOMove(cells[i].position, 1.0f));
				// Moving to the position it already holds keeps the hand still for 0.5 s before
				// the score hint appears.
				sequence.Append(hand.DOMove(cells[i].position, 0.5f));
				sequence.AppendCallback(AddScore);
			}

			// Fires at 1 s, during the first move of each loop, before the first AddScore at 1.5
			// s, so every repetition counts from index 0 again.
			sequence.InsertCallback(1.0f, ResetScore);

			sequence.Append(hand.DOMove(hand.transform.position, 2.0f));
			sequence.Append(hand.DOMove(hand.transform.position, 0.5f));

			sequence.SetLoops(-1);
			
			sequence.Play();
		}
		
		/// <summary>
		/// The looping demo, killed with the view.
		/// </summary>
		private Sequence sequence;

		protected override void OnDestroy()
		{
			sequence.Kill();
			base.OnDestroy();
		}

		private int scoreIndex = 0;
		private void AddScore()
		{
			// Stops the index from running past the last cell when AddScore fires more times than
			// there are cells before a reset.
			if(scoreIndex >= cells.Length)
			{
				return;
			}

			TextHint.ShowHint("+" + scores[scoreIndex], cells[scoreIndex].position + scoreOffset[scoreIndex]);
			
			scoreIndex++;
		}
		
		private void ResetScore()
		{
			scoreIndex = 0;
		}
		
		private void Update()
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				dispatcher.Dispatch(new PageEvent(PageEvent.Type.BACK_PAGE));
			}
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
