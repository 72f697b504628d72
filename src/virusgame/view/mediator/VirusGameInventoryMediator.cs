/*
 * Keeps the inventory view's counts of the four consumable items in step with the store.
 * Initialize seeds each count from the Soomla store balance. It then listens for CHANGED events,
 * which update one count at a time, and relays the view's USE requests to the shared dispatcher.
 */
using fenlaro.virusgame.events;
using robotlegs.bender.extensions.eventDispatcher.api;
using robotlegs.bender.extensions.mediatorMap.api;

namespace fenlaro.virusgame.view.mediator
{
  public class VirusGameInventoryMediator : IMediator
  {
    [Inject]
    public IEventDispatcher dispatcher;

    [Inject]
    public IVirusGameInventoryView view;

    public void Initialize()
    {
      // These item ids match the single-item ids in FightTheVirusStoreAssetsVO, such as
      // ID_WARRIOR_ITEM, which are the balances the pack goods there add to.
      view.Warrior = Soomla.Store.StoreInventory.GetItemBalance("warrior");
      view.VirusX = Soomla.Store.StoreInventory.GetItemBalance("virusx");
      view.Life = Soomla.Store.StoreInventory.GetItemBalance("life");
      view.Morphine = Soomla.Store.StoreInventory.GetItemBalance("morphine");
      // Seeding comes first, so a CHANGED event arriving after this line overwrites the initial
      // balance rather than being overwritten by it.
      dispatcher.AddEventListener<VirusGameInventoryEvent>(VirusGameInventoryEvent.Type.CHANGED, OnUpdatedGameEvent);
      view.dispatcher.AddEventListener<VirusGameInventoryEvent>(VirusGameInventoryEvent.Type.USE, dispatcher.Dispatch);
    }

    public void OnUpdatedGameEvent(VirusGameInventoryEvent evt)
    {
      // An item type not listed here is ignored and leaves all counts unchanged.
      switch(evt.itemType)
      {
        case VirusGameInventoryEvent.ItemType.WARRIOR:
          view.Warrior = evt.amount;
          break;

        case VirusGameInventoryEvent.ItemType.VIRUS_X:
          view.VirusX = evt.amount;
          break;

        case VirusGameInventoryEvent.ItemType.LIFE:
          view.Life = evt.amount;
          break;

        case VirusGameInventoryEvent.ItemType.MORPHINE:
          view.Morphine = evt.amount;
          break;
      }
    }

    public void Destroy()
    {
      dispatcher.RemoveEventListener<VirusGameInventoryEvent>(VirusGameInventoryEvent.Type.CHANGED, OnUpdatedGameEvent);
      view.dispatcher.RemoveEventListener<VirusGameInventoryEvent>(VirusGameInventoryEvent.Type.USE, dispatcher.Dispatch);
    }
  }
}
