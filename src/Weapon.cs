/*
 * Component that only stores a public integer damage value.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
  public int damage;
}
