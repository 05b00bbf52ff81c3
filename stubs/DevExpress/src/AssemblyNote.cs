// Stand-in for the DevExpress WinForms suite: the types and members this program's parts use, built on
// System.Windows.Forms. One file a namespace area; each file says what it stands in for.
