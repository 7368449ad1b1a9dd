/*
 * Emits particles from the attached emitter whenever OnLevelUp is raised.
 */
using UnityEngine;

class ShotEmitOnLevelUp : MonoBehaviour
{
	void Awake () {
		CEvent.Registry(this,new string[]{"OnLevelUp"});
	}
	void OnLevelUp () {
		particleEmitter.Emit();
	}
}
