/*
 * Inspector component pairing an AI state with replacement stats and per-group replace flags,
 * passed to NPC_AI.overrideStateData.
 */
using UnityEngine;

public class NPCStateOverrideData : MonoBehaviour {

    public NPC_AI.AiState state;
    public StateStatsSerializable newStateStatsSerializable;

    public bool replaceAnimations;
    public bool replaceCombat;
    public bool replaceDetection;
    public bool replaceSpeeds;
    public bool replaceAudio;
    public bool replaceOther;

}
