/*
 * Places player icons on a circular minimap around centerMap's position. The scale is recomputed
 * each frame so the furthest player always sits on the inner rim and the others fall
 * proportionally inside it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Minimap : MonoBehaviour {

    public Transform centerMap;
    public Transform[] players;

    public Image circularMiniMap;
    public Image[] playerIcons;
    public Image treasureIcon;

    public float innerMargin;

    private float miniMapRadius;

    void Start() {
        // Usable radius is half the map image's width minus innerMargin, e.g. width 220 and margin
        // 10 give 100.
        miniMapRadius = (circularMiniMap.rectTransform.rect.width / 2) - innerMargin;
        treasureIcon.rectTransform.position = circularMiniMap.rectTransform.position;
    }

    void Update() {

        int furthesDistancePlayersID = -1;
        float furthestDistance = -1;
        for (int i = 0; i < players.Length; i++) {
            float distance = (players[i].position - centerMap.position).magnitude;
            if (distance > furthestDistance) {
                furthestDistance = distance;
                furthesDistancePlayersID = i;
            }
        }

        // Maps the furthest player's distance onto the radius, e.g. radius 100 and distance 50
        // give a scale of 2.
        float scaleFactor = miniMapRadius / (players[furthesDistancePlayersID].position - centerMap.position).magnitude;

        // set player icons on the map
        for (int i = 0; i < players.Length; i++) {
            // Converting to Vector2 drops z; with scale 2, an offset of (10, -5) puts the icon at
            // (20, -10) from the map's centre.
            Vector2 diff = players[i].position - centerMap.position;
            Vector2 scaled = diff * scaleFactor;

            Vector3 newPosition = new Vector3(circularMiniMap.rectTransform.position.x + scaled.x, circularMiniMap.rectTransform.position.y + scaled.y, 0);
            playerIcons[i].rectTransform.position = newPosition;
        }
    }
}
