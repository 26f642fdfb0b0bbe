/*
 * Holds a serialized list of monument entries and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameModeManager : MonoBehaviour
{
    public List<MonumentEntry> journeyMonumentEntries;
}
