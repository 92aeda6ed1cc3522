/*
 * Shared base for enemies: life, a death callback, a water-hit effect and a facing direction.
 */
using System;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [Header("Information", order = 0)]
    public int life;
    [HideInInspector] public int maxLife; 
    public Action death;
    public GameObject waterParticlesPrefab;
    [HideInInspector] public int direction; // -1 Derecha // 1 Izquierda

    private void Awake()
    {
        // Copies the Inspector-set life so subclasses can refill it when the enemy dies.
        maxLife = life;
    }
}
