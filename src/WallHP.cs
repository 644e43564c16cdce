/*
 * Tracks wall health starting at 1000. Each live monster that enters the trigger subtracts its HP,
 * and health regenerates 8.3 per second, clamped to 0–1000. A fill bar shows the ratio and is
 * hidden when full. Four HP bands choose the sprite, the lowest band also disables the collider,
 * and a drop into a lower band turns on the smoke.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WallHP : MonoBehaviour
{
    public Sprite[] sprites = new Sprite[4];

    private Transform smoke;

    private float initHp;

    private float hp = 1000;
    
    private int level = -1;

    private SpriteRenderer spriteRenderer;

    private Collider2D co2D;


    private int unitHP;

    private Image progress;

    private GameObject canvas;
    
    
    void Start()
    {
        initHp = hp;

        // With four sprites, unitHP is 1000 / 4 = 250 and level starts at 4; the sprite array must
        // not be empty.
        unitHP = (int)hp / sprites.Length;
        level = (int) hp / unitHP;
        co2D = GetComponent<Collider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        smoke = transform.Find("城墙烟雾");
        progress = transform.Find("血量/进度条").GetComponent<Image>();
        canvas = transform.Find("血量").gameObject;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var monster = collision.GetComponent<MonsterBase>();
        if (monster)
        {
            if (monster.isDie)
                return;
            hp -= monster.HP;
            monster.Vanish();
        }
    }

    void Update()
    {
        hp += 8.3f * Time.deltaTime;
        hp = Mathf.Clamp(hp,0,1000);

        progress.fillAmount = hp / initHp;

        if (progress.fillAmount >= 1)
        {
            canvas.SetActive(false);
        }
        else
        {
            canvas.SetActive(true);
        }
        // hp 600 gives band 2 and hp 1000 gives band 4; any drop into a lower band switches the
        // smoke on, and nothing here turns it off.
        int lev = (int) hp / unitHP;

        if (lev!=level)
        {
            if (level>lev)
            {
               smoke.gameObject.SetActive(true);
            }

            level = lev;
        }


        // The collider is re-enabled every frame and disabled again below, so triggers stop only
        // while hp is 250 or less.
        co2D.enabled = true;

        if (hp>750)
        {
            spriteRenderer.sprite = sprites[0];
        }
        else if (hp>500)
        {
            spriteRenderer.sprite = sprites[1];
        }
        else if (hp>250)
        {
            spriteRenderer.sprite = sprites[2];
        }
        else
        {
            spriteRenderer.sprite = sprites[3];
            co2D.enabled = false;
        }

    }
}
