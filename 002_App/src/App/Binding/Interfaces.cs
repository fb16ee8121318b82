/*
 * Declares the contracts for supplying type handlers to a settings binder and for a two-way string
 * encoding.
 */
namespace App.Binding
{
    internal interface IHandlerProvider
    {
        SettingsBinder.TypeHandler[] CreateHandlers(SettingsBinder binder);
    }

    internal interface IStringCodec
    {
        string Encode(string value);
        string Decode(string value);
    }
}
