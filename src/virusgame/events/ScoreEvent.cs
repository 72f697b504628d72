/*
 * Score event used for setting, requesting, answering and submitting scores.
 */
using System;
using robotlegs.bender.extensions.eventDispatcher.impl;
using UnityEngine;

namespace fenlaro.virusgame.events {
	public class ScoreEvent : Event {

		public enum Type {
			SET_SCORE,
			REQUEST_SCORE,
			ON_REQUEST_SCORE,
			REQUEST_HIGH_SCORE,
			ON_REQUEST_HIGH_SCORE,
			SUBMIT_SCORE
		}
			
		public ScoreEvent (ScoreEvent.Type type, int score) : base(type) {
			Score = score;
		}

		/// <summary>
		/// This constructor is used for requests and SUBMIT_SCORE, where Score stays 0.
		/// </summary>
		public ScoreEvent (ScoreEvent.Type type) : base(type) {
		}

		public int Score { get; private set; }

	}
}
