namespace galvadex.Client.COMAddin.OL.Implementation.Accounts {
}
