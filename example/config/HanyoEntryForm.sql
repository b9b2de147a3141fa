[select]
select mst_kbn, han_cd, han_name, sort_key, koumoku1, koumoku2, koumoku3
  from m_hanyo
 where mst_kbn = @mst_kbn and han_cd = @han_cd

[existKey]
select han_cd from m_hanyo where mst_kbn = @mst_kbn and han_cd = @han_cd

[insert]
insert into m_hanyo (mst_kbn, han_cd, han_name, sort_key, koumoku1, koumoku2, koumoku3,
                     del_flg, cre_id, cre_time, upd_id, upd_time)
values (@mst_kbn, @han_cd, @han_name, @sort_key, @koumoku1, @koumoku2, @koumoku3,
        0, @login_id, now(), @login_id, now())

[update]
update m_hanyo
   set han_name = @han_name, sort_key = @sort_key,
       koumoku1 = @koumoku1, koumoku2 = @koumoku2, koumoku3 = @koumoku3,
       upd_id = @login_id, upd_time = now()
 where mst_kbn = @mst_kbn and han_cd = @han_cd

[delete]
delete from m_hanyo where mst_kbn = @mst_kbn and han_cd = @han_cd
