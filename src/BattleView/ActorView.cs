/*
 * Holds one combatant's scene plane, its starting position and its HP bar. It gives each plane its
 * own copy of the material, textured with that actor's image, so the other actors' planes are not
 * changed.
 */
using UnityEngine;
using BattleSystem;


namespace BattleView
{
public class ActorView
{
    public Actor actor{get;}
    public GameObject plane{get;}
    public Vector3 position;
    public IHPBar hpBar;
    
    public ActorView(Actor actor,GameObject plane,Texture2D img,Material material,IHPBar hpBar)
    {

        plane.name = actor.name;
        Material actorMaterial = new Material(material);
        actorMaterial.SetTexture("_BaseMap",img);
        plane.GetComponent<Renderer>().material = actorMaterial;
        this.actor = actor;
        this.plane = plane;
        this.position = plane.transform.position;
        this.hpBar = hpBar;
    }
}
}
