/*
 * Lets any character entering this trigger deposit a carried totem part; the score goes to the
 * depositor's own player.
 */
using UnityEngine;

public class DropoffPoint : MonoBehaviour 
{
    void OnTriggerEnter2D(Collider2D col) 
    {
        CharacterControl c = col.gameObject.GetComponent<CharacterControl>();

        if (c) 
        {
            c.DepositTotemPart();
        }
    }

}
