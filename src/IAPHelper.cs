/*
 * Runs store and currency purchases as coroutine enumerators that the caller steps. Each one
 * drives its nested enumerators by hand with MoveNext and re-yields their Current values, so every
 * wait passes up to the outer runner. DoInAppPurchase and RestoreAppPurchases wrap the purchase
 * manager between a progress overlay and a blocking error message box. The soft and hard currency
 * purchases first offer a store pack when the balance is short, then deduct and save only if the
 * balance now covers the price. They report null on success or an error string otherwise.
 */
using System.Collections;
using System.Collections.Generic;

public static class IAPHelper
{
    public static IEnumerator DoInAppPurchase(GameDirector director, InAppProduct product)
    {
        return DoInAppPurchase(director, product, null);
    }

    public static IEnumerator DoInAppPurchase(GameDirector director, InAppProduct product, System.Action<InAppPurchaseStatus> callback)
    {
        var progress = director.Game.GameMenu.OverlayViews.PushView<ProgressView>();
        progress.ShowMessage(Language.Get("PURCHASING_PROGRESS"));
        
        object error = null;
        // Status starts as Cancelled, so if the manager never invokes its callback the purchase is
        // reported as cancelled.
        InAppPurchaseStatus status = InAppPurchaseStatus.Cancelled;
        
        IEnumerator purchaseEnumerator = director.InAppPurchaseManager.Purchase(product, (receivedError, purchaseStatus) => 
        {
            error = receivedError;
            status = purchaseStatus;
        });
        
        // Stepping the inner enumerator manually and yielding its Current forwards each wait to
        // whoever runs this coroutine.
        while(purchaseEnumerator.MoveNext())
            yield return purchaseEnumerator.Current;
        
        progress.Close();
        
        // Only Failed shows a message; other statuses go straight to the callback, and the box
        // blocks until it reports Finished.
        if(status == InAppPurchaseStatus.Failed)
        {
            var messageView = director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();
            messageView.ShowMessage(Language.Get("ERROR_PURCHASE_FAILED"), null, null);
            
            while(!messageView.Finished)
                yield return null;
        }
        
        // The callback fires after any error box has closed and receives the final status.
        if(callback != null)
            callback(status);
    }

    public static IEnumerator RestoreAppPurchases(GameDirector director, System.Action<bool> callback)
    {
        var progress = director.Game.GameMenu.OverlayViews.PushView<ProgressView>();
        progress.ShowMessage(Language.Get("RESTORING_PURCHASES"));

        object error = null;
        
        // Only a non-null error from the manager counts as failure; nothing else about the restore
        // is checked.
        IEnumerator restoreEnumerator = director.InAppPurchaseManager.RestoreTransactions(receivedError => error = receivedError);
        
        while(restoreEnumerator.MoveNext())
            yield return restoreEnumerator.Current;
        
        progress.Close();

        if(error != null)
        {
            var messageView = director.Game.GameMenu.OverlayViews.PushView<MessageBoxView>();
            messageView.ShowMessage(Language.Get("ERROR_RESTORE_FAILED"), null, null);
            
            while(!messageView.Finished)
                yield return null;

            if(callback != null)
                callback(false);
        }
        else if(callback != null)
            callback(true);
    }
    
    public static IEnumerator DoSoftCurrencyPurchase(GameDirector director, int price, System.Action<object> callback)
    {
        // Example: price 500 with 350 coins needs 150 more, so the manager is asked for a product
        // covering 150, and the alert shows 150, that product's amount and its formatted price.
        if(price > director.UserSettings.Currency.Coins)
        {
            var additionalNeeded = price - director.UserSettings.Currency.Coins;
            var product = director.InAppPurchaseManager.GetInAppProductForNeededCoins(additionalNeeded);
            
            var result = -1;
            
            IEnumerator alertEnumerator = PlatformAlertView.Show(director, Language.Get("NOT_ENOUGH_COINS_TITLE"), string.Format(Language.Get("NOT_ENOUGH_COINS_QUESTION"), additionalNeeded, product.Amount, product.FormattedPrice), Language.Get("CANCEL_BTN"), Language.Get("BUTTON_BUY"), modalResult => result = modalResult);
            
            while(alertEnumerator.MoveNext())
                yield return alertEnumerator.Current;
            
            // Only result 1 starts the store purchase; result starts at -1, so an alert that never
            // reports a choice skips it.
            if(result == 1)
            {
                IEnumerator purchaseEnumerator = DoInAppPurchase(director, product);
                
                while(purchaseEnumerator.MoveNext())
                    yield return purchaseEnumerator.Current;
            }
        }
        
        // The balance is rechecked after the optional purchase: a declined or failed purchase ends
        // in the error string, while a pack that now covers the price is deducted at once. The
        // callback is required here, as it is called without a null check.
        if(price <= director.UserSettings.Currency.Coins)
        {
            director.UserSettings.Currency.Coins -= price;
            director.UserSettings.Save();
            callback(null);
        }
        else
        {
            callback("Not enough coins");
        }
    }
    
    public static IEnumerator DoHardCurrencyPurchase(GameDirector director, int diamonds, System.Action<object> callback)
    {
        if(diamonds > director.UserSettings.Currency.Diamonds)
        {
            // The out-of-bucks view appears only with no valid Facebook session and a fully
            // initialized director; otherwise the flow goes straight to the store offer.
            if(!director.FacebookClient.IsSessionValid && director.IsFullyInitialized)
            {
                var outofBucksView = director.Game.GameMenu.OverlayViews.PushView<OutOfBucksView>();
                
                outofBucksView.Show();
                while(!outofBucksView.Finished)
                    yield return null;
                
                // Close and Login end the coroutine without invoking the callback, so the caller
                // gets no result in those cases.
                if(outofBucksView.ExitCode == OutOfBucksView.ExitCodeType.Close)
                    yield break;
                
                if(outofBucksView.ExitCode == OutOfBucksView.ExitCodeType.Login)
                {
                    // Login hands off to the main menu's Facebook login handler instead of
                    // continuing the purchase.
                    director.Game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(new UIEvent());
                    
                    yield break;
                }
                
                // Any other exit code continues to the store offer after FiberHelper.Wait(0.2f).
                yield return FiberHelper.Wait(0.2f);
            }
            
            var additionalNeeded = diamonds - director.UserSettings.Currency.Diamonds;
            var product = director.InAppPurchaseManager.GetInAppProductForNeededDiamonds(additionalNeeded);
            
            var result = -1;
            
            IEnumerator alertEnumerator = PlatformAlertView.Show(director, Language.Get("NOT_ENOUGH_BUCKS_TITLE"), string.Format(Language.Get("NOT_ENOUGH_BUCKS_QUESTION"), additionalNeeded, product.Amount, product.FormattedPrice), Language.Get("CANCEL_BTN"), Language.Get("BUTTON_BUY"), modalResult => result = modalResult);
            
            while(alertEnumerator.MoveNext())
                yield return alertEnumerator.Current;
            
            if(result == 1)
            {
                IEnumerator purchaseEnumerator = DoInAppPurchase(director, product);
                
                while(purchaseEnumerator.MoveNext())
                    yield return purchaseEnumerator.Current;
            }
        }
        
        // Same recheck as the coin path: deduct and save on success, error string otherwise.
        if(diamonds <= director.UserSettings.Currency.Diamonds)
        {
            director.UserSettings.Currency.Diamonds -= diamonds;
            director.UserSettings.Save();
            callback(null);
        }
        else
        {
            callback("Not enough diamonds");
        }
    }

    public static IEnumerator DoPurchaseCheapestCoinPack(GameDirector director, System.Action callback)
    {
        // Requests the product the manager returns for a need of one coin; the callback runs
        // whatever the purchase status.
        var product = director.InAppPurchaseManager.GetInAppProductForNeededCoins(1);
        
        IEnumerator purchaseEnumerator = IAPHelper.DoInAppPurchase(director, product);
        
        while(purchaseEnumerator.MoveNext())
            yield return purchaseEnumerator.Current;

        if(callback != null)
            callback();
    }

    public static IEnumerator DoPurchaseCheapestDiamondPack(GameDirector director, System.Action callback)
    {
        // Same as the coin version, for a need of one diamond.
        var product = director.InAppPurchaseManager.GetInAppProductForNeededDiamonds(1);
        
        IEnumerator purchaseEnumerator = IAPHelper.DoInAppPurchase(director, product);
        
        while(purchaseEnumerator.MoveNext())
            yield return purchaseEnumerator.Current;
        
        if(callback != null)
            callback();
    }
}
