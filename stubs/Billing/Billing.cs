// Stand-in for the store's billing service: nothing is sold here, so every product is unpaid
// unless a test marked it paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
    private static readonly List<string> paid_ = new List<string>();

    public static void initialize(string _product_id, Action<bool> _on_ready)
    {
        Debug.Log("[Billing] initialize " + _product_id + ": ready");
        _on_ready?.Invoke(true);
    }

    public static void buy(string _product_id, Action<bool> _on_result)
    {
        bool paid = is_paid(_product_id);
        Debug.Log("[Billing] buy " + _product_id + ": " + (paid ? "paid" : "unpaid"));
        _on_result?.Invoke(paid);
    }

    public static bool is_paid(string _product_id)
    {
        return paid_.Contains(_product_id);
    }

    // For tests only: marks a product paid. Nothing in the game or the player may call this.
    public static void set_paid_for_test(string _product_id)
    {
        if (!paid_.Contains(_product_id))
            paid_.Add(_product_id);
    }

    public static List<string> paid_products
    {
        get { return new List<string>(paid_); }
    }
}
