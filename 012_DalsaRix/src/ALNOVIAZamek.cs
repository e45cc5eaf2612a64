/*
 * Declares a contract for a card-handling integration: two identifying strings, configuration,
 * start and stop, an options form, card reading and guest card writing, with three permission
 * levels.
 */
using System;

namespace DalsaRix
{
    public interface ALNOVIAZamek
    {
        string System { get; }
        string SubSystem { get; }
        void Configure();
        bool Start();
        bool Stop();
        bool ShowOptionsForm();
        bool ReadCard();
        bool WriteGuestCard(string building, string floor, string room, string room2, DateTime dateFrom, DateTime dateTo, bool isNewCard, int rezerwacjaID, string guestNo, Permission permission);
        bool GuestSNNeed { get; }
    }
    public enum Permission
    {
        Admin,
        Receptionist,
        User
    }
}
