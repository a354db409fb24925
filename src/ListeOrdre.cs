using System.Collections.Generic;
using System.Threading;

/// <summary>
/// File d'ordres partagée entre les threads : les composants ajoutent, la fenêtre principale consomme.
/// </summary>
public class ListeOrdre
{
    private Queue<Ordre> file = new Queue<Ordre>();

    public void ajouter(Ordre ordre)
    {
        lock (file)
        {
            file.Enqueue(ordre);
            Monitor.Pulse(file);
        }
    }

    /// <summary> Attend un ordre au plus 'attenteMs' millisecondes ; null si aucun n'est arrivé. </summary>
    public Ordre prendre(int attenteMs)
    {
        lock (file)
        {
            if (file.Count == 0)
                Monitor.Wait(file, attenteMs);
            if (file.Count == 0)
                return null;
            return file.Dequeue();
        }
    }
}
