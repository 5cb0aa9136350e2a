/*
 * Normal piece that counts down turns. The count is drawn from Min to Max when loaded and shown on
 * a label, and the bomb pulses faster as the count runs low. It keeps no cluster direction or icon
 * updates, cannot be shuffled, and reports Normal as its collect type.
 */
using UnityEngine;

public class TimeBomb : Normal
{
    [SerializeField] private UILabel turnCounter;
    [SerializeField] private ScalePulsator pulsator;
    [SerializeField] private UISprite bombSprite;
    [SerializeField] private ParticleSystem turnChangedParticleEffect;

    public override bool IsShuffleable { get { return false; } }

    private int turnsLeft = 0;
    private int initialTurnsLeft = 0;
    public int TurnsLeft
    {
        get { return turnsLeft; }
        set
        {
            turnsLeft = value;
            turnCounter.text = turnsLeft.ToString();
            // Speed is 2 for fewer than 3 turns, 1 at exactly 3, and 0 from 4 up.
            pulsator.speed = turnsLeft < 3 ? 2 : turnsLeft < 4 ? 1 : 0;
        }
    }
    
    [JsonSerializable("min")]
    public int Min { get; set; }
    
    [JsonSerializable("max")]
    public int Max { get; set; }

    [SerializeField] private float glowAmount = 1;

    protected override void ClusterRefreshed(System.Collections.Generic.List<Hex> cluster)
    {
    }

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo)
    {
        base.InitializeFromLevel(board, cellInfo, pieceInfo);

        // The integer Random.Range excludes its upper bound, so Min 5 and Max 7 give 5, 6 or 7.
        TurnsLeft = Random.Range(Min, Max + 1);
        initialTurnsLeft = TurnsLeft;
    }
    
    public override PieceId CollectTypeId
    {
        get { return new PieceId(typeof (Normal).Name, MatchFlag); }
    }

    public void Reset()
    {
        TurnsLeft = initialTurnsLeft;
    }

    private void Update()
    {
        float pulseScale = pulsator.transform.localScale.x;
        float pulseLevel = (pulseScale - 1) / pulsator.scaleInfluence.x;
        // At rest scale 1 the grey is 0.5; at full pulse it reaches 0.5 plus 0.5 times glowAmount.
        float grey = 0.5f + pulseLevel*0.5f*glowAmount;
        bombSprite.Color = new Color(grey, grey, grey, bombSprite.Color.a);
    }

    public bool Decrement()
    {
        TurnsLeft--;
        turnChangedParticleEffect.Play();
        return TurnsLeft <= 0;
    }

    protected override Transform MergeTransform()
    {
        return pulsator.gameObject.transform;
    }
}
