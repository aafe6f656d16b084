/*
 * Asset holding base entity stats: move speed, stamina, maximum health, and interaction and
 * collection ranges.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EntityCoreStat", menuName = "Entity/Core Stat")]
public class EntityCore : ScriptableObject
{
    public float moveSpeed = 6;
    public float stamina = 100;
    public float maxHealth = 100;
    public float interactionRange = 2f;
    public float collectRange = 3f;
}
