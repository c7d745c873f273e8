using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a random maze on the grid that the ghosts' scatter corners imply: 28 by 31 cells 1 apart,
/// centres from (0.5, -0.5) to (27.5, -30.5). Paths join the cells whose column and row are both odd,
/// each of them is left with two ways out or more, so there is no dead end, and every path cell where
/// a turn is possible holds a crossing. The ghost house (inside, a door, outside) and the cells where
/// MainScript's characters spawn stay open and hold no dot.
/// </summary>
public class MazeGenerator : MonoBehaviour
{
    public const int width = 28;
    public const int height = 31;

    [Header("Settings")]
    public int numberOfEnergizers = 4;

    [Header("Prefabs")]
    public GameObject wallPrefab;
    public GameObject crossingPrefab;
    public GameObject dotPrefab;
    public GameObject energizerPrefab;

    public GameObject generatedMaze;

    private bool[,] open;
    private bool[,] energizer;
    private HashSet<(int, int)> keptOpen;
    private (int c, int r) inside;
    private (int c, int r) outside;

    public void GenerateMazeGrid()
    {
        open = new bool[width, height];
        energizer = new bool[width, height];
        inside = Cell(FindObjectOfType<GhostHouseInside>().transform.position);
        outside = Cell(FindObjectOfType<GhostHouseOutside>().transform.position);
        keptOpen = new HashSet<(int, int)> { inside, outside, (inside.c, inside.r - 1) };

        // a random spanning tree over the odd cells, grown from outside the ghost house
        var visited = new HashSet<(int, int)> { outside, inside };
        var stack = new Stack<(int c, int r)>();
        stack.Push(outside);
        open[outside.c, outside.r] = true;
        while (stack.Count > 0)
        {
            var current = stack.Peek();
            var next = new List<(int, int)>();
            foreach (var n in Neighbours(current))
            {
                if (!visited.Contains(n))
                {
                    next.Add(n);
                }
            }
            if (next.Count == 0)
            {
                stack.Pop();
                continue;
            }
            var chosen = next[Random.Range(0, next.Count)];
            Carve(current, chosen);
            visited.Add(chosen);
            stack.Push(chosen);
        }

        // the ghost house: outside runs left and right, the door leads down inside
        Carve(outside, (outside.c - 2, outside.r));
        Carve(outside, (outside.c + 2, outside.r));
        open[inside.c, inside.r - 1] = true;
        open[inside.c, inside.r] = true;

        // the cells where the characters spawn
        MainScript main = GetComponent<MainScript>();
        foreach (GameObject prefab in new[] { main.pacmanPrefab, main.blinkyPrefab, main.pinkyPrefab, main.inkyPrefab, main.clydePrefab })
        {
            var cell = Cell(prefab.transform.position);
            keptOpen.Add(cell);
            if (cell.c % 2 == 0 && cell.r % 2 == 1)
            {
                Carve((cell.c - 1, cell.r), (cell.c + 1, cell.r));
            }
            else if (cell.c % 2 == 1 && cell.r % 2 == 0)
            {
                Carve((cell.c, cell.r - 1), (cell.c, cell.r + 1));
            }
        }

        // no dead end: each odd cell with one way out gets another
        for (int c = 1; c < width - 1; c += 2)
        {
            for (int r = 1; r < height - 1; r += 2)
            {
                if ((c, r) == inside || WaysOut(c, r) >= 2)
                {
                    continue;
                }
                var closed = new List<(int, int)>();
                foreach (var n in Neighbours((c, r)))
                {
                    if (!open[(c + n.c) / 2, (r + n.r) / 2])
                    {
                        closed.Add(n);
                    }
                }
                Carve((c, r), closed[Random.Range(0, closed.Count)]);
            }
        }

        var dotCells = new List<(int c, int r)>();
        for (int c = 0; c < width; c++)
        {
            for (int r = 0; r < height; r++)
            {
                if (open[c, r] && !keptOpen.Contains((c, r)))
                {
                    dotCells.Add((c, r));
                }
            }
        }
        for (int i = 0; i < numberOfEnergizers && dotCells.Count > 0; i++)
        {
            int j = Random.Range(0, dotCells.Count);
            energizer[dotCells[j].c, dotCells[j].r] = true;
            dotCells.RemoveAt(j);
        }
    }

    // returns the number of dots and energizers placed
    public int InstantiateTheMaze()
    {
        generatedMaze = new GameObject("Maze");
        int dots = 0;
        for (int c = 0; c < width; c++)
        {
            for (int r = 0; r < height; r++)
            {
                Vector3 position = new Vector3(c + 0.5f, -r - 0.5f, 0);
                if (!open[c, r])
                {
                    Place(wallPrefab, position);
                    continue;
                }
                bool horizontal = IsOpen(c - 1, r) || IsOpen(c + 1, r);
                bool vertical = IsOpen(c, r - 1) || IsOpen(c, r + 1);
                bool house = c == inside.c && r >= outside.r && r <= inside.r;
                if (horizontal && vertical && !house)
                {
                    Place(crossingPrefab, position);
                }
                if (!keptOpen.Contains((c, r)))
                {
                    Place(energizer[c, r] ? energizerPrefab : dotPrefab, position);
                    dots++;
                }
            }
        }
        return dots;
    }

    private void Place(GameObject prefab, Vector3 position)
    {
        Instantiate(prefab, position, Quaternion.identity).transform.parent = generatedMaze.transform;
    }

    // the odd cells two steps away that a path may join, never into the ghost house or above its outside
    private List<(int c, int r)> Neighbours((int c, int r) cell)
    {
        var neighbours = new List<(int c, int r)>();
        var above = (outside.c, outside.r - 2);
        foreach (var n in new[] { (c: cell.c - 2, r: cell.r), (c: cell.c + 2, r: cell.r), (c: cell.c, r: cell.r - 2), (c: cell.c, r: cell.r + 2) })
        {
            bool aboveOutside = (cell == outside && n == above) || (cell == above && n == outside);
            if (n.c > 0 && n.c < width - 1 && n.r > 0 && n.r < height - 1 && n != inside && cell != inside && !aboveOutside)
            {
                neighbours.Add(n);
            }
        }
        return neighbours;
    }

    private void Carve((int c, int r) from, (int c, int r) to)
    {
        open[from.c, from.r] = true;
        open[(from.c + to.c) / 2, (from.r + to.r) / 2] = true;
        open[to.c, to.r] = true;
    }

    private int WaysOut(int c, int r)
    {
        return (IsOpen(c - 1, r) ? 1 : 0) + (IsOpen(c + 1, r) ? 1 : 0) + (IsOpen(c, r - 1) ? 1 : 0) + (IsOpen(c, r + 1) ? 1 : 0);
    }

    private bool IsOpen(int c, int r)
    {
        return c >= 0 && c < width && r >= 0 && r < height && open[c, r];
    }

    private (int c, int r) Cell(Vector3 position)
    {
        return ((int)position.x, (int)-position.y);
    }
}
