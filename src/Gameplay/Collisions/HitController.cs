using Common.Managers;
using Gameplay.QuestTypes;
using Maps.Elements;
using UnityEngine;

namespace Gameplay.Collisions
{
	/// <summary>
	/// Sits on cars, street elements and people; the player animal tells it when it hits them, with
	/// a dash or without. A car's damage comes from the collision itself, so a hit adds nothing to
	/// it. A street element is knocked down by its first hit and, when its spawner is a quest one of
	/// the current destroy-elements quest's kind, counted in the quest's progress. A person dies from
	/// a dash hit and runs away from a plain one.
	/// </summary>
	public class HitController : MonoBehaviour
	{
		private bool knockedDown;

		public void TriggerHit(Collision collision)
		{
			Hit(collision, false);
		}

		public void TriggerDashHit(Collision collision)
		{
			Hit(collision, true);
		}

		private void Hit(Collision collision, bool dash)
		{
			Mob mob = GetComponentInChildren<Mob>();
			if (mob != null)
			{
				if (dash)
					mob.Die();
				else
					mob.RunAway();
			}

			ElementSpawner spawner = GetComponentInParent<ElementSpawner>();
			if (spawner != null && !knockedDown)
				KnockDown(collision, spawner);
		}

		private void KnockDown(Collision collision, ElementSpawner spawner)
		{
			knockedDown = true;
			// It falls the way it was pushed: its up turns along the hitter's motion against it.
			transform.rotation = Quaternion.FromToRotation(transform.up, -collision.relativeVelocity) * transform.rotation;

			QuestsManager quests = Manager.Get<QuestsManager>();
			DestroyElementsQuest quest = quests.currentQuest as DestroyElementsQuest;
			if (spawner.isQuestSpawner && quest != null && quest.element == spawner.element)
				quests.stats.destroyedElements.Add(spawner.element);
		}
	}
}
