/*
 * Reduces a width and height to a small whole-number aspect ratio by finding the smallest
 * multiplier that makes width/height times it round, at two decimals, to an integer; the debug
 * overloads also log the result.
 */
using UnityEngine;
using System;

public static class AspectRatio {
  public static Vector2 GetAspectRatio(int width, int height) {
    float ratio = (float) width / (float) height;
    int multiplier = 0;
    // For 1920x1080 the ratio is 1.777…, and multipliers 1 to 8 give non-integers such as 14.22 at
    // 8. A multiplier of 9 gives 16.00, so the result is (16, 9).
    do {
      multiplier++;
    }
    while (Math.Round((ratio * multiplier), 2) != Mathf.RoundToInt(ratio * multiplier));

    // x is the rounded product and y the multiplier that produced it.
    return new Vector2((float) Math.Round((ratio * multiplier), 2), multiplier);
  }

  public static Vector2 GetAspectRatio(Vector2 xy) {
    float ratio = xy.x / xy.y;
    int multiplier = 0;
    do {
      multiplier++;
    }
    while (Math.Round((ratio * multiplier), 2) != Mathf.RoundToInt(ratio * multiplier));

    return new Vector2((float) Math.Round((ratio * multiplier), 2), multiplier);
  }

  public static Vector2 GetAspectRatio(int width, int height, bool debug) {
    float ratio = (float) width / (float) height;
    int multiplier = 0;
    do {
      multiplier++;
    }
    while (Math.Round((ratio * multiplier), 2) != Mathf.RoundToInt(ratio * multiplier));

    if (debug) {
        Debug.Log("Aspect ratio is " + ratio * multiplier + ":" + multiplier + " (Resolution: " + width + "x" + height +")");
    }

    return new Vector2((float) Math.Round((ratio * multiplier), 2), multiplier);
  }

   public static Vector2 GetAspectRatio(Vector2 xy, bool debug) {
    float ratio = xy.x / xy.y;
    int multiplier = 0;
    do {
      multiplier++;
    }
    while (Math.Round((ratio * multiplier), 2) != Mathf.RoundToInt(ratio * multiplier));

    if (debug) {
        Debug.Log("Aspect ratio is " + ratio * multiplier + ":" + multiplier + " (Resolution: " + xy.x +"x" + xy.y +")");
    }

    return new Vector2((float) Math.Round((ratio * multiplier), 2), multiplier);
  }




}
