// StorePopupHandler names the catalogue as Context.UncleBill with only `using PriveLio;`, which
// does not bring in the namespace PriveLio.Context; this alias does, for every file.
global using Context = PriveLio.Context;
