/*
 * Holds a static, read-only language code, set to "en".
 */
using UnityEngine;

public class LocalConfig : MonoBehaviour
{
    public static readonly string LocalLanguage = "en";
};
