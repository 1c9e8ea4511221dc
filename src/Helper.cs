/*
 * Extension method returning the first direct child of a GameObject whose tag matches, or null;
 * grandchildren are not searched.
 */
using UnityEngine;

public static class Helper {

  public static Transform FindComponentInChildWithTag(this GameObject parent, string tag) {
    Transform trans = parent.transform;
    foreach (Transform t in trans) {
      if (t.tag == tag) {
        return t;
      }
    }
    return null;
  }
}
