/*
 * Holds one purchasable product's id, type, count, store product id and external-store flag. All
 * are set in the constructor and read back through getters, and no shown method changes them.
 */
using UnityEngine;

public class ProductModel {
  private int id;
  private int productType;
  private string productId;
  private bool isExternalStore;
  private int count;

  private string labelCount;
  private string labelPrice;

  /// <summary>
  /// productId defaults to an empty string and isExternalStore to false, so an internal product
  /// needs only id, type and count.
  /// </summary>
  public ProductModel (int id, int productType, int count, string productId = "", bool isExternalStore = false) {
    this.id = id;
    this.productType = productType;
    this.productId = productId;
    this.isExternalStore = isExternalStore;
    this.count = count;
  }

  public int GetCount () {
    return count;
  }

  public int GetId () {
    return id;
  }

  public string GetProductId () {
    return productId;
  }

  public int GetProductType () {
    return productType;
  }

  public bool IsExternal () {
    return isExternalStore;
  }
}
