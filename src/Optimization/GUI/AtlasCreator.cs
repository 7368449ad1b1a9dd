using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Optimization.GUI
{
	public class AtlasCreator
	{
	}
}
