/*
 * Singleton in-memory cache of downloaded sprites keyed by the hash code of their url. Whichever
 * accessor runs first creates the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SeldaLor {
  public class CacheManager : MonoBehaviour {
    public static CacheManager Instance;

    protected Dictionary<int, Sprite> webImages;

    void Awake() {
      if (Instance != null) {
        Debuger.LogError("Multiple instances of CacheManager!");
      }

      Instance = this;
    }

    /// <summary>
    /// Returns false only on the call that creates the dictionary. The accessors ignore the result
    /// and use it only to ensure the dictionary exists.
    /// </summary>
    protected bool CheckDictionaryWebImage() {
      if (webImages == null) {
        webImages = new Dictionary<int, Sprite>();
        return false;
      } else {
        return true;
      }
    }

    public Sprite GetWebImage(string url) {
      // Lookups compare only the url's hash code, not the url text.
      int hash = url.GetHashCode();
      CheckDictionaryWebImage();

      if (webImages.ContainsKey(hash)) {
        return webImages[hash];
      } else {
        return null;
      }
    }

    public void SetWebImage(string url, Sprite sprite) {
      int hash = url.GetHashCode();
      CheckDictionaryWebImage();

      // Dictionary.Add throws ArgumentException when the hash is already present, and
      // WebImageExists lets a caller test for that first.
      webImages.Add(hash, sprite);
    }

    public bool WebImageExists(string url) {
      int hash = url.GetHashCode();
      CheckDictionaryWebImage();

      return webImages.ContainsKey(hash);
    }
  }
}
