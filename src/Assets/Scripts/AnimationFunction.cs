/*
 * Parameterless methods, reachable by Unity messages, that destroy or hide this object.
 */
using UnityEngine;

public class AnimationFunction : MonoBehaviour {
 void Die()
 {
  Destroy(gameObject);
 }
 
 void Deactive()
 {
  gameObject.SetActive(false);
 }
}
