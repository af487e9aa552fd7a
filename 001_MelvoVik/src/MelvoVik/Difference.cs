namespace MelvoVik
{
}
