using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Segment entre deux points, pour tester si une ligne traverse un bord de la zone de dessin.
/// </summary>
public class Segment
{
    public enum IntersectResult { PARALLEL, COINCIDENT, NOT_INTERESECTING, INTERESECTING }

    private Point debut;
    private Point fin;

    public Segment(Point _debut, Point _fin)
    {
        debut = _debut;
        fin = _fin;
    }

    public IntersectResult Intersect(Segment autre)
    {
        long denom = (long)(autre.fin.Y - autre.debut.Y) * (fin.X - debut.X) - (long)(autre.fin.X - autre.debut.X) * (fin.Y - debut.Y);
        long numA = (long)(autre.fin.X - autre.debut.X) * (debut.Y - autre.debut.Y) - (long)(autre.fin.Y - autre.debut.Y) * (debut.X - autre.debut.X);
        long numB = (long)(fin.X - debut.X) * (debut.Y - autre.debut.Y) - (long)(fin.Y - debut.Y) * (debut.X - autre.debut.X);
        if (denom == 0)
        {
            if (numA == 0 && numB == 0)
                return IntersectResult.COINCIDENT;
            return IntersectResult.PARALLEL;
        }
        if (denom < 0)
        {
            denom = -denom;
            numA = -numA;
            numB = -numB;
        }
        if (numA >= 0 && numA <= denom && numB >= 0 && numB <= denom)
            return IntersectResult.INTERESECTING;
        return IntersectResult.NOT_INTERESECTING;
    }
}

/// <summary>
/// Ligne entre deux points : donne les pixels qui la composent (tracé de Bresenham).
/// </summary>
public class Ligne
{
    private Point debut;
    private Point fin;

    public Ligne(Point _debut, Point _fin)
    {
        debut = _debut;
        fin = _fin;
    }

    public List<Point> donneListePoint()
    {
        List<Point> liste = new List<Point>();
        int x = debut.X, y = debut.Y;
        int dx = Math.Abs(fin.X - x), dy = -Math.Abs(fin.Y - y);
        int sx = x < fin.X ? 1 : -1, sy = y < fin.Y ? 1 : -1;
        int erreur = dx + dy;
        while (true)
        {
            liste.Add(new Point(x, y));
            if (x == fin.X && y == fin.Y)
                break;
            int e2 = 2 * erreur;
            if (e2 >= dy)
            {
                erreur += dy;
                x += sx;
            }
            if (e2 <= dx)
            {
                erreur += dx;
                y += sy;
            }
        }
        return liste;
    }
}
