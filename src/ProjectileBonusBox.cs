/*
 * Component whose only data is a projectile name string.
 */
using UnityEngine;

public class ProjectileBonusBox : MonoBehaviour
{
	public string projectile;
	public ProjectileBonusBox()
	{
	}
}
