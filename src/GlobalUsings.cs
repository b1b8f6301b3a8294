// The module's files name the ATL wide-string reference bare.
global using ATL;
