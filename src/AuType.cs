/*
 * Names the sound kinds that SoundEffectsController matches against clip names.
 */
using UnityEngine;

public enum AuType {hit, life};
