/*
 * Persists the chosen flag under the key that DestructiveBulletPointer reads on enable, so later
 * enables show or hide its bouncing pointer.
 */
using NodeCanvas.Framework;
using UnityEngine;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Tutorial
{
	[Category("AP2/Tutorial")]
	public class SaveShowDestructiveBulletPointer : ActionTask 
	{
		/// <summary>
		/// Value to store in PlayerPrefs "ShowDestructiveBulletPointer".
		/// </summary>
		[RequiredField]
		public bool value;

		protected override void OnExecute ()
		{
			PlayerPrefsPlus.SetBool("ShowDestructiveBulletPointer", value);
			EndAction();
		}
	}
}
